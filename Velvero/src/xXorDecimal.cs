using System;
namespace Velvero
{
	/// <summary>
	/// One masked copy, as in xXorShort. Only the three value words are masked; the sign-and-scale
	/// word is kept, so the result is always a valid decimal and 1.0m comes back as 1.0m.
	/// </summary>
	public class xXorDecimal {
		public static int[] sKey = { 0x2E5B7A19, 0x4C13D86F, 0x1A97E245 };
		private decimal _Value;
		/// <summary>
		/// Reached by xObject.CreateInstance1 when a table or XML import fills such a field.
		/// </summary>
		public xXorDecimal( string Value) { _Value = XOR(xConvert.ToDecimal(Value, (decimal)0)); }
		public static decimal XOR( decimal Data) {
			int[] Bits = decimal.GetBits(Data);
			return new decimal(new int[] { Bits[0] ^ sKey[0], Bits[1] ^ sKey[1], Bits[2] ^ sKey[2], Bits[3] });
		}
		public decimal Value {
			get { return XOR(_Value); }
			set { _Value = XOR(value); }
		}
		public override string ToString() { return Value.ToString(); }
	}
}
