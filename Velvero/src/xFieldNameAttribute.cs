/*
 * Attribute that gives fields a name, plus reflection helpers that read that name and find a
 * public instance field by it.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// 필드의 표시이름
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class xFieldNameAttribute : PropertyAttribute
    {
        public object Name { get; private set; }

        public xFieldNameAttribute(object Name)
        {
            this.Name = Name;
        }

        /// <summary>
        /// Reads the attribute from the value's runtime type, not from a field. With no attribute
        /// it falls back to the type name, and a null value gives an empty string.
        /// </summary>
        public static string GetName(object Field)
        {
            if (Field == null)
                return "";
                      
            object[] attrs = Field.GetType().GetCustomAttributes(typeof(xFieldNameAttribute), true);
            // The loop returns on its first pass, so with several attributes only the first one
            // reflection returns is used.
            for (int i = 0; i < attrs.Length; ++i)
                return ((xFieldNameAttribute)attrs[i]).Name.ToString();

            return Field.GetType().Name;
        }

        public static string GetName(FieldInfo FInfo)
        {
            if (FInfo == null)
                return "";

            object[] attrs = FInfo.GetCustomAttributes(typeof(xFieldNameAttribute), true);
            for (int i = 0; i < attrs.Length; ++i)
                return ((xFieldNameAttribute)attrs[i]).Name.ToString();

            return FInfo.Name;
        }

        public static FieldInfo GetField(Type ClassType, string Name)
        {
            if (ClassType == null)
                return null;

            // Name must not be null. Each public instance field is compared case-insensitively
            // with its attribute name, or with its own name if it has none. The first match in
            // reflection order wins, and no match gives null.
            FieldInfo[] FInfos = ClassType.GetFields(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            foreach (FieldInfo FInfo in FInfos)
            {
                if (Name.Equals(xFieldNameAttribute.GetName(FInfo), StringComparison.OrdinalIgnoreCase))
                    return FInfo;
            }

            return null;
        }
    }
}
