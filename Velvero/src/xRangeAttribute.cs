using System;

namespace Velvero
{
    /// <summary>
    /// The field's value must lie between Min and Max, both included.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public class xRangeAttribute : Attribute
    {
        public double Min;
        public double Max;

        public xRangeAttribute(double Min, double Max)
        {
            this.Min = Min;
            this.Max = Max;
        }

        public bool InRange(object Value)
        {
            double v = xConvert.ToDouble(Value);
            return (Min <= v && v <= Max);
        }
    }
}
