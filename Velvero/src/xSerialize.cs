using System;
using System.Linq;
using System.Text;

namespace Velvero {
    /// <summary>
    /// Provides method to matching type between serialize and deserialize.
    /// </summary>
    /// <typeparam name="T">type to keep matching</typeparam>
    public class xSerialize<T> {

        /// <summary>
        /// Return string formatted fitted with data type wrapping string type with '
        /// </summary>
        /// <param name="Item">Value need to convert</param>
        public static string ToString(T Item) {
            if (Item == null) return "";
            // Only strings get quotes, and quotes inside the string are not escaped. For example,
            // "ab" becomes 'ab', 5 becomes 5 and null becomes an empty string.
            if (Item is String) return String.Format("'{0}'", Item);
            return Item.ToString();
        }

        /// <summary>
        /// append Item to the StringBuilder wrapping string type with ' 
        /// </summary>
        /// <param name="sb">StringBuilder instance to append</param>
        /// <param name="Item">Value need to convert</param>
        public static StringBuilder ToString(StringBuilder sb, T Item) {
            if (Item == null) return sb;
            // A null item adds nothing, not even quotes.
            if (Item is String) sb.Append('\'').Append(Item).Append('\'');
            else sb.Append(Item);
            return sb;
        }
          
        /// <summary>
        /// Return comma splitted string formatted fitted with data type wrapping string type with ' 
        /// </summary>
        /// <param name="Item">Value need to convert</param>
        public static string ToString(T[] Item) {
            return ToString(new StringBuilder(), Item).ToString();
        }

        /// <summary>
        /// Append comma splitted string to StringBuilder formatted fitted with data type wrapping string type with ' 
        /// </summary>
        /// <param name="sb">StringBuilder instance to append</param>
        /// <param name="Item">Value need to convert</param>
        public static StringBuilder ToString(StringBuilder sb, T[] Item) {
            if (Item == null) return sb;
            for (int i = 0; i < Item.Length; ++i) {
                // The comma goes before every item but the first, so a null element leaves an
                // empty slot. For example, {"a", null, "b"} gives 'a',,'b'.
                if (i > 0) sb.Append(',');
                sb = ToString(sb, Item[i]);
            }
            return sb;
        }
    }
}
