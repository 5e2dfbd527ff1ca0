using System;
namespace Velvero
{
	/// <summary>
	/// One masked copy, as in xXorShort. The key masks the 64-bit pattern, so XOR is its own
	/// inverse bit for bit.
	/// </summary>
	public class xXorDouble {
		public static long sKey = 0x1C6A93F05B27E48D;
		private double _Value;
		/// <summary>
		/// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
		/// </summary>
		public xXorDouble( string Value) { _Value = XOR(xConvert.ToDouble(Value, (double)0)); }
		public static double XOR( double Data) {
			return BitConverter.Int64BitsToDouble(BitConverter.DoubleToInt64Bits(Data) ^ sKey);
		}
		public double Value {
			get { return XOR(_Value); }
			set { _Value = XOR(value); }
		}
		public override string ToString() { return Value.ToString(); }
	}
}
