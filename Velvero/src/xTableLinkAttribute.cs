using System;

namespace Velvero
{
    /// <summary>
    /// The field's value must be found in the Field column of the Type table (an xUnityObjectTable).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public class xTableLinkAttribute : Attribute
    {
        public Type Type;
        public string Field;

        public xTableLinkAttribute(Type Type, string Field)
        {
            this.Type = Type;
            this.Field = Field;
        }
    }
}
