/*
 * Holds one column's schema: name, declared length, default value object and auto-increment flag,
 * with the data type fixed by the default value.
 */
using System;
namespace Velvero
{
    /// <summary>
    /// 데이터 컬럼 클래스
    /// </summary>
    public class xDataColumn : xObject
    {
        public string Name { get; private set; }
        public Type DataType { get; private set; }
        public string Length{ get; private set; }
        public xDataObject DefaultValue { get; private set; }
        public bool AutoIncrement { get; set; }

        public xDataColumn(string Name, string Length, xDataObject DefaultValue, bool AutoIncrement)
        {
            this.Name = Name;
            // DataType is the runtime type of DefaultValue, so a null default throws here.
            DataType = DefaultValue.GetType();
            this.Length = Length;
            this.DefaultValue = DefaultValue;
            this.AutoIncrement = AutoIncrement;
        }
    }
}
