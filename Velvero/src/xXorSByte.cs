using System;
namespace Velvero
{
	/// <summary>
	/// One masked copy, as in xXorShort.
	/// </summary>
	public class xXorSByte {
		public static sbyte sKey = 0x35;
		private sbyte _Value;
		/// <summary>
		/// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
		/// </summary>
		public xXorSByte( string Value) { _Value = XOR(xConvert.ToSByte(Value, (sbyte)0)); }
		public static sbyte XOR( sbyte Data) {
			return (Data = (sbyte)(Data ^ sKey));
		}
		public sbyte Value {
			get { return XOR(_Value); }
			set { _Value = XOR(value); }
		}
		public override string ToString() { return Value.ToString(); }
	}
}
