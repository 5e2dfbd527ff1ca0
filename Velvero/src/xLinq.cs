/*
 * Lets a file reach the query operators through a using of Velvero.Linq. No state is kept and each
 * call returns what System.Linq returns, so null sources, empty sequences and exceptions behave
 * exactly as there.
 */
namespace Velvero.Linq {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The query calls of the files that import Velvero.Linq, each handed on to System.Linq with
    /// its semantics (deferred where System.Linq defers).
    /// </summary>
    public static class Enumerable {

        public static IEnumerable<int> Range ( int Start, int Count ) {
            return System.Linq.Enumerable.Range( Start, Count );
        }

        public static IEnumerable<TResult> Select<TSource, TResult> ( this IEnumerable<TSource> Source, Func<TSource, TResult> Selector ) {
            return System.Linq.Enumerable.Select( Source, Selector );
        }

        public static IEnumerable<TSource> Where<TSource> ( this IEnumerable<TSource> Source, Func<TSource, bool> Predicate ) {
            return System.Linq.Enumerable.Where( Source, Predicate );
        }

        /// <summary>
        /// Cast throws InvalidCastException only when enumerated, at the first element that isn't a
        /// TResult.
        /// </summary>
        public static IEnumerable<TResult> Cast<TResult> ( this IEnumerable Source ) {
            return System.Linq.Enumerable.Cast<TResult>( Source );
        }

        /// <summary>
        /// ToArray and ToList run the query at once and copy its current results, so later changes
        /// to the source aren't seen.
        /// </summary>
        public static TSource[] ToArray<TSource> ( this IEnumerable<TSource> Source ) {
            return System.Linq.Enumerable.ToArray( Source );
        }

        public static List<TSource> ToList<TSource> ( this IEnumerable<TSource> Source ) {
            return System.Linq.Enumerable.ToList( Source );
        }

        /// <summary>
        /// The ordering is stable: elements with equal keys keep their source order. Sorting
        /// happens on first enumeration.
        /// </summary>
        public static IOrderedEnumerable<TSource> OrderBy<TSource, TKey> ( this IEnumerable<TSource> Source, Func<TSource, TKey> KeySelector ) {
            return System.Linq.Enumerable.OrderBy( Source, KeySelector );
        }

        public static IOrderedEnumerable<TSource> OrderByDescending<TSource, TKey> ( this IEnumerable<TSource> Source, Func<TSource, TKey> KeySelector ) {
            return System.Linq.Enumerable.OrderByDescending( Source, KeySelector );
        }

        /// <summary>
        /// First throws InvalidOperationException on an empty sequence; FirstOrDefault returns
        /// default(TSource), null for reference types.
        /// </summary>
        public static TSource First<TSource> ( this IEnumerable<TSource> Source ) {
            return System.Linq.Enumerable.First( Source );
        }

        public static TSource FirstOrDefault<TSource> ( this IEnumerable<TSource> Source ) {
            return System.Linq.Enumerable.FirstOrDefault( Source );
        }

        /// <summary>
        /// A key produced twice throws ArgumentException, and a null key throws
        /// ArgumentNullException.
        /// </summary>
        public static Dictionary<TKey, TElement> ToDictionary<TSource, TKey, TElement> ( this IEnumerable<TSource> Source, Func<TSource, TKey> KeySelector, Func<TSource, TElement> ElementSelector ) {
            return System.Linq.Enumerable.ToDictionary( Source, KeySelector, ElementSelector );
        }

        public static bool Any<TSource> ( this IEnumerable<TSource> Source ) {
            return System.Linq.Enumerable.Any( Source );
        }

        /// <summary>
        /// Yields the distinct elements of Source not in Second, e.g. {1,1,2} except {2} gives {1}.
        /// </summary>
        public static IEnumerable<TSource> Except<TSource> ( this IEnumerable<TSource> Source, IEnumerable<TSource> Second ) {
            return System.Linq.Enumerable.Except( Source, Second );
        }

        public static bool Contains<TSource> ( this IEnumerable<TSource> Source, TSource Value ) {
            return System.Linq.Enumerable.Contains( Source, Value );
        }
    }
}
