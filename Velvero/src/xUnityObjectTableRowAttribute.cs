using System;

namespace Velvero
{
    /// <summary>
    /// Names the row type of an xUnityObjectTable subclass.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class xUnityObjectTableRowAttribute : Attribute
    {
        public Type Type;

        public xUnityObjectTableRowAttribute(Type Type)
        {
            this.Type = Type;
        }

        /// <summary>
        /// Returns the first one on the target's class, inherited ones included, or null.
        /// </summary>
        public static xUnityObjectTableRowAttribute GetAttribute(object Target)
        {
            object[] Attributes = Target.GetType().GetCustomAttributes(typeof(xUnityObjectTableRowAttribute), true);
            foreach (var Attribute in Attributes)
            {
                return (xUnityObjectTableRowAttribute)Attribute;
            }

            return null;
        }
    }
}
