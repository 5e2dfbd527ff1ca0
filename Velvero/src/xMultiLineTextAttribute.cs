/*
 * Inspector attribute holding a LineCount for one field; the parameterless constructor sets it to
 * 0, and the other stores the given count.
 */
using System;
using UnityEngine;

namespace Velvero
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class xMultiLineTextAttribute : PropertyAttribute
    {
        public int LineCount;

        public xMultiLineTextAttribute()
        {
            LineCount = 0;
        }

        public xMultiLineTextAttribute(int LineCount)
        {
            this.LineCount = LineCount;
        }
    }
}
