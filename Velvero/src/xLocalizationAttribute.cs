using System;

namespace Velvero
{
    /// <summary>
    /// The field gets the localized text of Code, or of its own value when Code is null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class xLocalizationAttribute : Attribute
    {
        public string Code;

        public xLocalizationAttribute()
        {
        }

        public xLocalizationAttribute(string Code)
        {
            this.Code = Code;
        }
    }
}
