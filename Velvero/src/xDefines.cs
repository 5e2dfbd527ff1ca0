/*
 * Holds the engine version string and preset BindingFlags sets for reflection lookups. VERSION
 * simply returns ENGINE_VERSION. Every flag set includes IgnoreCase, so member names match
 * regardless of case.
 */
namespace Velvero
{
    using System.Reflection;

    public class xDefines
    {
        public static string ENGINE_VERSION
        {
            get { return "3.5.4.0"; }
        }

        public static string VERSION
        {
            get { return ENGINE_VERSION; }
        }

        public const BindingFlags BaseBindingFlags              = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
        public const BindingFlags PrivateBindingFlags           = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

        /// <summary>
        /// The Static sets also include Instance, so they match both static and instance members.
        /// </summary>
        public const BindingFlags StaticBindingFlags            = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;
        public const BindingFlags StaticPrivateBindingFlags     = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

        /// <summary>
        /// FlattenHierarchy also returns public and protected static members declared on base
        /// types; inherited instance members are found without it.
        /// </summary>
        public const BindingFlags BaseHierarchyBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
        public const BindingFlags PrivateHierarchyBindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;

        public const BindingFlags StaticHierarchyBindingFlags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
        public const BindingFlags StaticHierarchyPrivateBindingFlags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
    }
}
