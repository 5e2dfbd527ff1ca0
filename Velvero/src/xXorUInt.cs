/*
 * Holds a 32-bit unsigned integer only in masked form, XORed with a static key, and unmasks it
 * through the Value getter on every read. Constructors, the setter and the implicit conversions
 * mask the number on the way in; operators, conversions, Equals and GetHashCode read the plain
 * number back. Operators that mix the wrapper with uint keep uint arithmetic, which can wrap,
 * while those that mix it with int widen both sides to long. Among the operators, only ++ and --
 * return a new wrapper.
 */
using System; using System.Diagnostics;
namespace Velvero
{
	public class xXorUInt {
		/// <summary>
		/// Every instance depends on this one key. Changing it while instances exist makes their
		/// Value read back as the original XORed with both the old key and the new one.
		/// </summary>
		public static uint sKey = 0xBC39142E;
		private uint _Value;
		/// <summary>
		/// Stores the masked form of 0, so a fresh wrapper reads back as 0 rather than as the key.
		/// </summary>
		public xXorUInt() { _Value = XOR(0); }
		public xXorUInt( uint Value) { _Value = XOR(Value); }
		public xXorUInt( string Value) { _Value = XOR(xConvert.ToUInt32(Value, 0)); }
		/// <summary>
		/// The implicit conversions from sbyte, short, int, long, ulong, float, double and DateTime
		/// arrive here because none of them converts implicitly to uint. Their result therefore
		/// depends on xConvert.ToUInt32.
		/// </summary>
		public xXorUInt( object Value) { _Value = XOR(xConvert.ToUInt32(Value, 0)); }
		/// <summary>
		/// The same call both masks and unmasks, since X ^ K ^ K == X. The compound assignment
		/// changes only the local parameter and yields the new value.
		/// </summary>
		public static uint XOR( uint Data) {
			return Data ^= sKey;
		}
		public uint Value {
			get { return XOR(_Value); }
			set { _Value = XOR(value); }
		}
		public override string ToString() { return Value.ToString(); }
		public static implicit operator xXorUInt(string Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(sbyte Value) { return new xXorUInt(Value); }
		/// <summary>
		/// byte, ushort and uint convert implicitly to uint, so these conversions pick the uint
		/// constructor and keep the value exactly.
		/// </summary>
		public static implicit operator xXorUInt(byte Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(short Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(ushort Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(int Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(uint Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(long Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(ulong Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(float Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(double Value) { return new xXorUInt(Value); }
		public static implicit operator xXorUInt(DateTime Value) { return new xXorUInt(Value); }
		public static implicit operator string(xXorUInt Object) { return xConvert.ToString(Object.Value); }
		public static implicit operator sbyte(xXorUInt Object) { return xConvert.ToSByte(Object.Value); }
		public static implicit operator byte(xXorUInt Object) { return xConvert.ToByte(Object.Value); }
		public static implicit operator short(xXorUInt Object) { return xConvert.ToInt16(Object.Value); }
		public static implicit operator ushort(xXorUInt Object) { return xConvert.ToUInt16(Object.Value); }
		public static implicit operator int(xXorUInt Object) { return xConvert.ToInt32(Object.Value); }
		public static implicit operator uint(xXorUInt Object) { return xConvert.ToUInt32(Object.Value); }
		public static implicit operator long(xXorUInt Object) { return xConvert.ToInt64(Object.Value); }
		public static implicit operator ulong(xXorUInt Object) { return xConvert.ToUInt64(Object.Value); }
		public static implicit operator float(xXorUInt Object) { return xConvert.ToSingle(Object.Value); }
		public static implicit operator double(xXorUInt Object) { return xConvert.ToDouble(Object.Value); }
		public static implicit operator DateTime(xXorUInt Object) { return xConvert.ToDateTime(Object.Value); }
		public static bool operator < (xXorUInt a, xXorUInt b) { return (a.Value < b.Value); }
		public static bool operator < (xXorUInt a, uint b) { return (a.Value < b); }
		public static bool operator < (uint a, xXorUInt b) { return (a < b.Value); }
		/// <summary>
		/// A uint compared with an int is compared as long, so negative ints compare correctly: a
		/// wrapper holding 0 is not less than -1.
		/// </summary>
		public static bool operator < (xXorUInt a, int b) { return (a.Value < b); }
		public static bool operator < (int a, xXorUInt b) { return (a < b.Value); }
		public static bool operator > (xXorUInt a, xXorUInt b) { return (a.Value > b.Value); }
		public static bool operator > (xXorUInt a, uint b) { return (a.Value > b); }
		public static bool operator > (uint a, xXorUInt b) { return (a > b.Value); }
		public static bool operator > (xXorUInt a, int b) { return (a.Value > b); }
		public static bool operator > (int a, xXorUInt b) { return (a > b.Value); }
		public static bool operator <= (xXorUInt a, xXorUInt b) { return (a.Value <= b.Value); }
		public static bool operator <= (xXorUInt a, uint b) { return (a.Value <= b); }
		public static bool operator <= (uint a, xXorUInt b) { return (a <= b.Value); }
		public static bool operator <= (xXorUInt a, int b) { return (a.Value <= b); }
		public static bool operator <= (int a, xXorUInt b) { return (a <= b.Value); }
		public static bool operator >= (xXorUInt a, xXorUInt b) { return (a.Value >= b.Value); }
		public static bool operator >= (xXorUInt a, uint b) { return (a.Value >= b); }
		public static bool operator >= (uint a, xXorUInt b) { return (a >= b.Value); }
		public static bool operator >= (xXorUInt a, int b) { return (a.Value >= b); }
		public static bool operator >= (int a, xXorUInt b) { return (a >= b.Value); }
		/// <summary>
		/// Null-conditional reads make two null wrappers equal, and a null against a non-null
		/// unequal. The overloads that take a plain uint or int read Value directly and throw
		/// NullReferenceException on a null wrapper.
		/// </summary>
		public static bool operator == (xXorUInt a, xXorUInt b) { return (a?.Value == b?.Value); }
		public static bool operator == (xXorUInt a, uint b) { return (a.Value == b); }
		public static bool operator == (uint a, xXorUInt b) { return (a == b.Value); }
		public static bool operator == (xXorUInt a, int b) { return (a.Value == b); }
		public static bool operator == (int a, xXorUInt b) { return (a == b.Value); }
		public static bool operator != (xXorUInt a, xXorUInt b) { return (a?.Value != b?.Value); }
		public static bool operator != (xXorUInt a, uint b) { return (a.Value != b); }
		public static bool operator != (uint a, xXorUInt b) { return (a != b.Value); }
		public static bool operator != (xXorUInt a, int b) { return (a.Value != b); }
		public static bool operator != (int a, xXorUInt b) { return (a != b.Value); }
		/// <summary>
		/// uint + uint stays uint. In an unchecked context 4294967295 + 1 wraps to 0; in a checked
		/// context it throws OverflowException.
		/// </summary>
		public static uint operator + (xXorUInt a, xXorUInt b) { return a.Value + b.Value; }
		public static uint operator + (xXorUInt a, uint b) { return a.Value + b; }
		public static uint operator + (uint a, xXorUInt b) { return a + b.Value; }
		/// <summary>
		/// uint + int is computed in long, so nothing wraps: a wrapper holding 0 plus -1 gives -1,
		/// not 4294967295.
		/// </summary>
		public static long operator + (xXorUInt a, int b) { return a.Value + b; }
		public static long operator + (int a, xXorUInt b) { return a + b.Value; }
		public static string operator + (string a, xXorUInt b) { return a + b.Value; }
		public static string operator + (xXorUInt a, string b) { return a.Value + b; }
		/// <summary>
		/// 0 - 1 gives 4294967295 when unchecked. The int overloads below return long, so the same
		/// subtraction there gives -1.
		/// </summary>
		public static uint operator - (xXorUInt a, xXorUInt b) { return a.Value - b.Value; }
		public static uint operator - (xXorUInt a, uint b) { return a.Value - b; }
		public static uint operator - (uint a, xXorUInt b) { return a - b.Value; }
		public static long operator - (xXorUInt a, int b) { return a.Value - b; }
		public static long operator - (int a, xXorUInt b) { return a - b.Value; }
		public static uint operator * (xXorUInt a, xXorUInt b) { return a.Value * b.Value; }
		public static uint operator * (xXorUInt a, uint b) { return a.Value * b; }
		public static uint operator * (uint a, xXorUInt b) { return a * b.Value; }
		public static long operator * (xXorUInt a, int b) { return a.Value * b; }
		public static long operator * (int a, xXorUInt b) { return a * b.Value; }
		public static uint operator / (xXorUInt a, xXorUInt b) { return a.Value / b.Value; }
		public static uint operator / (xXorUInt a, uint b) { return a.Value / b; }
		public static uint operator / (uint a, xXorUInt b) { return a / b.Value; }
		/// <summary>
		/// Long division truncates toward zero, so 10 / -3 gives -3. A zero divisor throws
		/// DivideByZeroException, as it does in the uint forms.
		/// </summary>
		public static long operator / (xXorUInt a, int b) { return a.Value / b; }
		public static long operator / (int a, xXorUInt b) { return a / b.Value; }
		public static uint operator % (xXorUInt a, xXorUInt b) { return a.Value % b.Value; }
		public static uint operator % (xXorUInt a, uint b) { return a.Value % b; }
		public static uint operator % (uint a, xXorUInt b) { return a % b.Value; }
		public static long operator % (xXorUInt a, int b) { return a.Value % b; }
		public static long operator % (int a, xXorUInt b) { return a % b.Value; }
		public static uint operator & (xXorUInt a, xXorUInt b) { return a.Value & b.Value; }
		public static uint operator & (xXorUInt a, uint b) { return a.Value & b; }
		public static uint operator & (uint a, xXorUInt b) { return a & b.Value; }
		/// <summary>
		/// The int is sign-extended to long, so &amp; with -1 returns the wrapper's value
		/// unchanged. ^ with -1 gives a negative long: 0 ^ -1 is -1.
		/// </summary>
		public static long operator & (xXorUInt a, int b) { return a.Value & b; }
		public static long operator & (int a, xXorUInt b) { return a & b.Value; }
		public static uint operator | (xXorUInt a, xXorUInt b) { return a.Value | b.Value; }
		public static uint operator | (xXorUInt a, uint b) { return a.Value | b; }
		public static uint operator | (uint a, xXorUInt b) { return a | b.Value; }
		public static long operator | (xXorUInt a, int b) { return a.Value | b; }
		public static long operator | (int a, xXorUInt b) { return a | b.Value; }
		public static uint operator ^ (xXorUInt a, xXorUInt b) { return a.Value ^ b.Value; }
		public static uint operator ^ (xXorUInt a, uint b) { return a.Value ^ b; }
		public static uint operator ^ (uint a, xXorUInt b) { return a ^ b.Value; }
		public static long operator ^ (xXorUInt a, int b) { return a.Value ^ b; }
		public static long operator ^ (int a, xXorUInt b) { return a ^ b.Value; }
		/// <summary>
		/// Only the low five bits of the count are used, so a shift by 32 leaves the value
		/// unchanged. &gt;&gt; on uint fills with zeros, so 0x80000000 &gt;&gt; 31 gives 1.
		/// </summary>
		public static uint operator << (xXorUInt a, int b) { return a.Value << b; }
		public static uint operator >> (xXorUInt a, int b) { return a.Value >> b; }
		/// <summary>
		/// ~ on a wrapper holding 0 gives 4294967295.
		/// </summary>
		public static uint operator ~ (xXorUInt a) { return ~ a.Value; }
		/// <summary>
		/// In an unchecked context, 4294967295 + 1 wraps to 0. The operand is left as it was, and
		/// a new wrapper holding the new value is returned.
		/// </summary>
		public static xXorUInt operator ++ (xXorUInt a) { uint B = (uint)(a.Value + 1); return (xXorUInt)B; }
		/// <summary>
		/// In an unchecked context, 0 - 1 wraps to 4294967295. As with ++, the operand itself is
		/// left as it was.
		/// </summary>
		public static xXorUInt operator -- (xXorUInt a) { uint B = (uint)(a.Value - 1); return (xXorUInt)B; }
		/// <summary>
		/// Compares the unmasked number with the argument after xConvert.ToUInt32, the same
		/// conversion the object constructor applies.
		/// </summary>
		public override bool Equals(object a) { return Value.Equals(xConvert.ToUInt32(a, 0)); }
		/// <summary>
		/// The hash follows the unmasked number, so equal wrappers hash alike. Because the setter
		/// changes the hash, a wrapper must not change while it is a key in a hash-based
		/// collection.
		/// </summary>
		public override int GetHashCode() { return Value.GetHashCode(); }
	}
}
