/*
 * Holds a 16-bit signed integer only in masked form, XORed with a static key, and unmasks it on
 * every read. Constructors, the Value setter and the implicit conversions pass each incoming
 * number through XOR before storing it. Every operator, conversion, comparison, Equals and
 * GetHashCode reads through the Value getter, which applies the same XOR again to undo the mask. A
 * store followed by a read returns the original number as long as the key does not change in
 * between. Among the operators, only ++ and -- return a new wrapper; the others return plain int,
 * bool or string values.
 */
using System; using System.Diagnostics;
namespace Velvero
{
	public class xXorShort {
		/// <summary>
		/// Every instance and the static XOR share this key, so it must stay fixed while any
		/// instance exists: a number stored under one key and read under another comes back XORed
		/// with both keys.
		/// </summary>
		public static short sKey = 0x5829;
		private short _Value;
		/// <summary>
		/// Stores the masked form of 0. If the field were left at its default, a fresh wrapper
		/// would read back as the key instead of 0.
		/// </summary>
		public xXorShort() { _Value = XOR(0); }
		public xXorShort( short Value) { _Value = XOR(Value); }
		public xXorShort( string Value) { _Value = XOR(xConvert.ToInt16(Value, 0)); }
		/// <summary>
		/// Catches argument types that have no better match. The implicit conversions from ushort,
		/// int, uint, long, ulong, float, double and DateTime land here because none of them
		/// converts implicitly to short, so their result depends on xConvert.ToInt16.
		/// </summary>
		public xXorShort( object Value) { _Value = XOR(xConvert.ToInt16(Value, 0)); }
		public static short XOR( short Data) {
			// short ^ short is computed as int. Both sides are sign-extended, so the result is a
			// sign-extended 16-bit pattern, and the cast back keeps every bit without overflow,
			// even in a checked context.
			return (Data = (short)(Data ^ sKey));
		}
		/// <summary>
		/// The getter unmasks and the setter masks, so callers see and supply only plain numbers.
		/// This works because applying XOR twice with the same key restores the input.
		/// </summary>
		public short Value {
			get { return XOR(_Value); }
			set { _Value = XOR(value); }
		}
		public override string ToString() { return Value.ToString(); }
		public static implicit operator xXorShort(string Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(sbyte Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(byte Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(short Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(ushort Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(int Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(uint Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(long Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(ulong Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(float Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(double Value) { return new xXorShort(Value); }
		public static implicit operator xXorShort(DateTime Value) { return new xXorShort(Value); }
		public static implicit operator string(xXorShort Object) { return xConvert.ToString(Object.Value); }
		public static implicit operator sbyte(xXorShort Object) { return xConvert.ToSByte(Object.Value); }
		public static implicit operator byte(xXorShort Object) { return xConvert.ToByte(Object.Value); }
		public static implicit operator short(xXorShort Object) { return xConvert.ToInt16(Object.Value); }
		public static implicit operator ushort(xXorShort Object) { return xConvert.ToUInt16(Object.Value); }
		public static implicit operator int(xXorShort Object) { return xConvert.ToInt32(Object.Value); }
		public static implicit operator uint(xXorShort Object) { return xConvert.ToUInt32(Object.Value); }
		public static implicit operator long(xXorShort Object) { return xConvert.ToInt64(Object.Value); }
		public static implicit operator ulong(xXorShort Object) { return xConvert.ToUInt64(Object.Value); }
		public static implicit operator float(xXorShort Object) { return xConvert.ToSingle(Object.Value); }
		public static implicit operator double(xXorShort Object) { return xConvert.ToDouble(Object.Value); }
		public static implicit operator DateTime(xXorShort Object) { return xConvert.ToDateTime(Object.Value); }
		/// <summary>
		/// Both sides are promoted to int before comparing, so a wrapper holding 32767 is correctly
		/// less than an int of 40000.
		/// </summary>
		public static bool operator < (xXorShort a, xXorShort b) { return (a.Value < b.Value); }
		public static bool operator < (xXorShort a, short b) { return (a.Value < b); }
		public static bool operator < (short a, xXorShort b) { return (a < b.Value); }
		public static bool operator < (xXorShort a, int b) { return (a.Value < b); }
		public static bool operator < (int a, xXorShort b) { return (a < b.Value); }
		public static bool operator > (xXorShort a, xXorShort b) { return (a.Value > b.Value); }
		public static bool operator > (xXorShort a, short b) { return (a.Value > b); }
		public static bool operator > (short a, xXorShort b) { return (a > b.Value); }
		public static bool operator > (xXorShort a, int b) { return (a.Value > b); }
		public static bool operator > (int a, xXorShort b) { return (a > b.Value); }
		public static bool operator <= (xXorShort a, xXorShort b) { return (a.Value <= b.Value); }
		public static bool operator <= (xXorShort a, short b) { return (a.Value <= b); }
		public static bool operator <= (short a, xXorShort b) { return (a <= b.Value); }
		public static bool operator <= (xXorShort a, int b) { return (a.Value <= b); }
		public static bool operator <= (int a, xXorShort b) { return (a <= b.Value); }
		public static bool operator >= (xXorShort a, xXorShort b) { return (a.Value >= b.Value); }
		public static bool operator >= (xXorShort a, short b) { return (a.Value >= b); }
		public static bool operator >= (short a, xXorShort b) { return (a >= b.Value); }
		public static bool operator >= (xXorShort a, int b) { return (a.Value >= b); }
		public static bool operator >= (int a, xXorShort b) { return (a >= b.Value); }
		/// <summary>
		/// Null-conditional reads make two null wrappers equal, and a null against a non-null
		/// unequal, without throwing. The overloads that take a plain short or int read Value
		/// directly and throw NullReferenceException on a null wrapper.
		/// </summary>
		public static bool operator == (xXorShort a, xXorShort b) { return (a?.Value == b?.Value); }
		public static bool operator == (xXorShort a, short b) { return (a.Value == b); }
		public static bool operator == (short a, xXorShort b) { return (a == b.Value); }
		public static bool operator == (xXorShort a, int b) { return (a.Value == b); }
		public static bool operator == (int a, xXorShort b) { return (a == b.Value); }
		public static bool operator != (xXorShort a, xXorShort b) { return (a?.Value != b?.Value); }
		public static bool operator != (xXorShort a, short b) { return (a.Value != b); }
		public static bool operator != (short a, xXorShort b) { return (a != b.Value); }
		public static bool operator != (xXorShort a, int b) { return (a.Value != b); }
		public static bool operator != (int a, xXorShort b) { return (a != b.Value); }
		/// <summary>
		/// Results are returned as int and do not wrap at the short range: 32767 + 1 gives 32768.
		/// Storing such a result back into a wrapper goes through the implicit int conversion, and
		/// so through xConvert.ToInt16.
		/// </summary>
		public static int operator + (xXorShort a, xXorShort b) { return a.Value + b.Value; }
		public static int operator + (xXorShort a, short b) { return a.Value + b; }
		public static int operator + (short a, xXorShort b) { return a + b.Value; }
		public static int operator + (xXorShort a, int b) { return a.Value + b; }
		public static int operator + (int a, xXorShort b) { return a + b.Value; }
		public static string operator + (string a, xXorShort b) { return a + b.Value; }
		public static string operator + (xXorShort a, string b) { return a.Value + b; }
		public static int operator - (xXorShort a, xXorShort b) { return a.Value - b.Value; }
		public static int operator - (xXorShort a, short b) { return a.Value - b; }
		public static int operator - (short a, xXorShort b) { return a - b.Value; }
		public static int operator - (xXorShort a, int b) { return a.Value - b; }
		public static int operator - (int a, xXorShort b) { return a - b.Value; }
		public static int operator * (xXorShort a, xXorShort b) { return a.Value * b.Value; }
		public static int operator * (xXorShort a, short b) { return a.Value * b; }
		public static int operator * (short a, xXorShort b) { return a * b.Value; }
		public static int operator * (xXorShort a, int b) { return a.Value * b; }
		public static int operator * (int a, xXorShort b) { return a * b.Value; }
		/// <summary>
		/// Division truncates toward zero, so -7 / 2 gives -3, and a zero divisor throws
		/// DivideByZeroException. The remainders below take the sign of the left operand, so -7 % 3
		/// gives -1.
		/// </summary>
		public static int operator / (xXorShort a, xXorShort b) { return a.Value / b.Value; }
		public static int operator / (xXorShort a, short b) { return a.Value / b; }
		public static int operator / (short a, xXorShort b) { return a / b.Value; }
		public static int operator / (xXorShort a, int b) { return a.Value / b; }
		public static int operator / (int a, xXorShort b) { return a / b.Value; }
		public static int operator % (xXorShort a, xXorShort b) { return a.Value % b.Value; }
		public static int operator % (xXorShort a, short b) { return a.Value % b; }
		public static int operator % (short a, xXorShort b) { return a % b.Value; }
		public static int operator % (xXorShort a, int b) { return a.Value % b; }
		public static int operator % (int a, xXorShort b) { return a % b.Value; }
		public static int operator & (xXorShort a, xXorShort b) { return a.Value & b.Value; }
		public static int operator & (xXorShort a, short b) { return a.Value & b; }
		public static int operator & (short a, xXorShort b) { return a & b.Value; }
		public static int operator & (xXorShort a, int b) { return a.Value & b; }
		public static int operator & (int a, xXorShort b) { return a & b.Value; }
		public static int operator | (xXorShort a, xXorShort b) { return a.Value | b.Value; }
		public static int operator | (xXorShort a, short b) { return a.Value | b; }
		public static int operator | (short a, xXorShort b) { return a | b.Value; }
		public static int operator | (xXorShort a, int b) { return a.Value | b; }
		public static int operator | (int a, xXorShort b) { return a | b.Value; }
		public static int operator ^ (xXorShort a, xXorShort b) { return a.Value ^ b.Value; }
		public static int operator ^ (xXorShort a, short b) { return a.Value ^ b; }
		public static int operator ^ (short a, xXorShort b) { return a ^ b.Value; }
		public static int operator ^ (xXorShort a, int b) { return a.Value ^ b; }
		public static int operator ^ (int a, xXorShort b) { return a ^ b.Value; }
		/// <summary>
		/// The short is promoted to int, and only the low five bits of the count are used: 1
		/// &lt;&lt; 20 gives 1048576, and a count of 32 shifts by nothing. &gt;&gt; keeps the sign,
		/// so -8 &gt;&gt; 1 gives -4.
		/// </summary>
		public static int operator << (xXorShort a, int b) { return a.Value << b; }
		public static int operator >> (xXorShort a, int b) { return a.Value >> b; }
		/// <summary>
		/// Complements the sign-extended int, so ~ of a wrapper holding 0 gives -1.
		/// </summary>
		public static int operator ~ (xXorShort a) { return ~ a.Value; }
		/// <summary>
		/// The value is cast back to short, so in an unchecked context 32767 + 1 wraps to -32768.
		/// The operand is left as it was, and a new wrapper holding the new value is returned.
		/// </summary>
		public static xXorShort operator ++ (xXorShort a) { short B = (short)(a.Value + 1); return (xXorShort)B; }
		/// <summary>
		/// In an unchecked context, -32768 - 1 wraps to 32767. As with ++, the operand itself is
		/// left as it was.
		/// </summary>
		public static xXorShort operator -- (xXorShort a) { short B = (short)(a.Value - 1); return (xXorShort)B; }
		/// <summary>
		/// Compares the unmasked number with the argument after xConvert.ToInt16, the same
		/// conversion the object constructor applies.
		/// </summary>
		public override bool Equals(object a) { return Value.Equals(xConvert.ToInt16(a, 0)); }
		/// <summary>
		/// The hash follows the unmasked number, so wrappers that are equal under Equals hash
		/// alike. Because the Value setter changes the hash, a wrapper must not be changed while it
		/// is a key in a hash-based collection.
		/// </summary>
		public override int GetHashCode() { return Value.GetHashCode(); }
	}
}
