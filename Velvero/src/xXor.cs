/*
 * Keeps unsigned integers in memory only in a form XORed with a static key, while letting the rest
 * of the program use them almost like plain numbers. Each wrapper stores the masked value in a
 * private field, and the Value property applies the same XOR on every read and write; this undoes
 * the mask because XOR with the same key twice gives back the original. Implicit conversions to
 * and from strings, numbers and DateTime go through xConvert. The relational, arithmetic and
 * bitwise operators unmask both sides and return plain results rather than new wrappers. Only ++
 * and -- return a wrapper, built by converting their plain result back in.
 */
using System;

namespace Velvero {
    //-------------------------------------------------------------------------

    public class xXorULong {

        /// <summary>
        /// The key is shared by every instance and by XOR, and it is public and writable. Each
        /// instance's _Value was masked with the key in force when it was set, so changing sKey
        /// afterwards makes existing instances read back as a different number.
        /// </summary>
        public static UInt64 sKey = 13995219631282412338;

        /// <summary>
        /// Holds only the masked form. Reading _Value directly yields the number XORed with sKey,
        /// so code inside the class must go through Value or XOR to see the real number.
        /// </summary>
        private UInt64 _Value;

        /// <summary>
        /// Masks zero, so a new instance reads back 0 while _Value holds sKey itself.
        /// </summary>
        public xXorULong () {
            _Value = XOR (0);
        }
        /// <summary>
        /// Implicit conversions from Byte, UInt16, UInt32 and UInt64 bind to this overload, because
        /// each widens to UInt64 and that conversion beats boxing to object.
        /// </summary>
        public xXorULong (UInt64 Value) {
            _Value = XOR (Value);
        }
        /// <summary>
        /// SByte, Int16, Int32, Int64, Single, Double and DateTime have no implicit conversion to
        /// UInt64. Their implicit operators therefore box the argument and land here, leaving the
        /// conversion to xConvert.ToUInt64 with 0 as its second argument.
        /// </summary>
        public xXorULong (object Value) {
            _Value = XOR (xConvert.ToUInt64 (Value, 0));
        }
        public xXorULong (string Value) {
            _Value = XOR (xConvert.ToUInt64 (Value, 0));
        }
        /// <summary>
        /// Masking and unmasking are the same call: with a key of 3, storing 5 gives 5 ^ 3 = 6, and
        /// reading gives 6 ^ 3 = 5. The assignment to Data only changes the local copy of the
        /// argument.
        /// </summary>
        public static UInt64 XOR (UInt64 Data) {
            return Data = Data ^ sKey;
        }
        /// <summary>
        /// Every read and write passes through XOR, so callers see the plain number while the field
        /// only ever holds the masked one.
        /// </summary>
        public UInt64 Value {
            get { return XOR (_Value); }
            set { _Value = XOR (value); }
        }
        /// <summary>
        /// Prints the unmasked value in decimal, never the stored field.
        /// </summary>
        public override string ToString () {
            return Value.ToString ();
        }

        /// <summary>
        /// Each incoming conversion constructs a new instance. Assigning a number to an existing
        /// variable therefore replaces the object instead of updating it, and any other reference
        /// keeps the old value.
        /// </summary>
        public static implicit operator xXorULong (string Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (SByte Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Byte Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Int16 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (UInt16 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Int32 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (UInt32 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Int64 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (UInt64 Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Single Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (Double Value) { return new xXorULong (Value); }
        public static implicit operator xXorULong (DateTime Value) { return new xXorULong (Value); }

        /// <summary>
        /// Outgoing conversions unmask through Value and hand the number to xConvert with a default
        /// argument. Each one dereferences Object, so converting a null wrapper throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator String (xXorULong Object) { return xConvert.ToString (Object.Value, null); }
        public static implicit operator SByte (xXorULong Object) { return xConvert.ToSByte (Object.Value, 0); }
        public static implicit operator Byte (xXorULong Object) { return xConvert.ToByte (Object.Value, 0); }
        public static implicit operator Int16 (xXorULong Object) { return xConvert.ToInt16 (Object.Value, 0); }
        public static implicit operator UInt16 (xXorULong Object) { return xConvert.ToUInt16 (Object.Value, 0); }
        public static implicit operator Int32 (xXorULong Object) { return xConvert.ToInt32 (Object.Value, 0); }
        public static implicit operator UInt32 (xXorULong Object) { return xConvert.ToUInt32 (Object.Value, 0); }
        public static implicit operator Int64 (xXorULong Object) { return xConvert.ToInt64 (Object.Value, 0); }
        public static implicit operator UInt64 (xXorULong Object) { return xConvert.ToUInt64 (Object.Value, 0); }
        public static implicit operator Single (xXorULong Object) { return xConvert.ToSingle (Object.Value, 0); }
        public static implicit operator Double (xXorULong Object) { return xConvert.ToDouble (Object.Value, 0); }
        public static implicit operator DateTime (xXorULong Object) { return xConvert.ToDateTime (Object.Value, new DateTime ()); }

        /// <summary>
        /// Comparisons work on unmasked values, and a UInt32 operand widens to UInt64 before the
        /// compare. These overloads dereference their wrapper operands, so a null wrapper throws
        /// NullReferenceException.
        /// </summary>
        public static bool operator < (xXorULong a, xXorULong b) { return a.Value < b.Value; }
        public static bool operator < (xXorULong a, UInt64 b) { return a.Value < b; }
        public static bool operator < (UInt64 a, xXorULong b) { return a < b.Value; }
        public static bool operator < (xXorULong a, UInt32 b) { return a.Value < b; }
        public static bool operator < (UInt32 a, xXorULong b) { return a < b.Value; }

        public static bool operator > (xXorULong a, xXorULong b) { return a.Value > b.Value; }
        public static bool operator > (xXorULong a, UInt64 b) { return a.Value > b; }
        public static bool operator > (UInt64 a, xXorULong b) { return a > b.Value; }
        public static bool operator > (xXorULong a, UInt32 b) { return a.Value > b; }
        public static bool operator > (UInt32 a, xXorULong b) { return a > b.Value; }

        public static bool operator <= (xXorULong a, xXorULong b) { return a.Value <= b.Value; }
        public static bool operator <= (xXorULong a, UInt64 b) { return a.Value <= b; }
        public static bool operator <= (UInt64 a, xXorULong b) { return a <= b.Value; }
        public static bool operator <= (xXorULong a, UInt32 b) { return a.Value <= b; }
        public static bool operator <= (UInt32 a, xXorULong b) { return a <= b.Value; }

        public static bool operator >= (xXorULong a, xXorULong b) { return a.Value >= b.Value; }
        public static bool operator >= (xXorULong a, UInt64 b) { return a.Value >= b; }
        public static bool operator >= (UInt64 a, xXorULong b) { return a >= b.Value; }
        public static bool operator >= (xXorULong a, UInt32 b) { return a.Value >= b; }
        public static bool operator >= (UInt32 a, xXorULong b) { return a >= b.Value; }

        /// <summary>
        /// Unlike the mixed overloads, this one uses ?. so null operands are allowed. a?.Value is a
        /// nullable UInt64, so two nulls compare equal and a null against a non-null wrapper
        /// compares unequal.
        /// </summary>
        public static bool operator == (xXorULong a, xXorULong b) { return a?.Value == b?.Value; }
        /// <summary>
        /// Mixed-type equality reads a.Value directly, so a null wrapper here throws instead of
        /// comparing unequal.
        /// </summary>
        public static bool operator == (xXorULong a, UInt64 b) { return a.Value == b; }
        public static bool operator == (UInt64 a, xXorULong b) { return a == b.Value; }
        public static bool operator == (xXorULong a, UInt32 b) { return a.Value == b; }
        public static bool operator == (UInt32 a, xXorULong b) { return a == b.Value; }

        public static bool operator != (xXorULong a, xXorULong b) { return a?.Value != b?.Value; }
        public static bool operator != (xXorULong a, UInt64 b) { return a.Value != b; }
        public static bool operator != (UInt64 a, xXorULong b) { return a != b.Value; }
        public static bool operator != (xXorULong a, UInt32 b) { return a.Value != b; }
        public static bool operator != (UInt32 a, xXorULong b) { return a != b.Value; }

        // arithmetical
        public static UInt64 operator + (xXorULong a, xXorULong b) { return a.Value + b.Value; }
        /// <summary>
        /// Results are plain UInt64 values, not wrappers, so storing one back needs the implicit
        /// conversion. In an unchecked context overflow wraps: 0 - 1 gives 18446744073709551615,
        /// and the largest value + 1 gives 0.
        /// </summary>
        public static UInt64 operator + (xXorULong a, UInt64 b) { return a.Value + b; }
        public static UInt64 operator + (UInt64 a, xXorULong b) { return a + b.Value; }
        public static UInt64 operator + (xXorULong a, UInt32 b) { return a.Value + b; }
        public static UInt64 operator + (UInt32 a, xXorULong b) { return a + b.Value; }

        /// <summary>
        /// Concatenation uses the decimal text of the unmasked number, so "id" + x with Value 42
        /// yields "id42".
        /// </summary>
        public static String operator + (string a, xXorULong b) { return a + b.Value; }
        public static String operator + (xXorULong a, string b) { return a.Value + b; }

        public static UInt64 operator - (xXorULong a, xXorULong b) { return a.Value - b.Value; }
        public static UInt64 operator - (xXorULong a, UInt64 b) { return a.Value - b; }
        public static UInt64 operator - (UInt64 a, xXorULong b) { return a - b.Value; }
        public static UInt64 operator - (xXorULong a, UInt32 b) { return a.Value - b; }
        public static UInt64 operator - (UInt32 a, xXorULong b) { return a - b.Value; }

        public static UInt64 operator * (xXorULong a, xXorULong b) { return a.Value * b.Value; }
        public static UInt64 operator * (xXorULong a, UInt64 b) { return a.Value * b; }
        public static UInt64 operator * (UInt64 a, xXorULong b) { return a * b.Value; }
        public static UInt64 operator * (xXorULong a, UInt32 b) { return a.Value * b; }
        public static UInt64 operator * (UInt32 a, xXorULong b) { return a * b.Value; }

        /// <summary>
        /// Integer division truncates, so 7 / 2 gives 3. A zero divisor, whether wrapped or plain,
        /// throws DivideByZeroException.
        /// </summary>
        public static UInt64 operator / (xXorULong a, xXorULong b) { return a.Value / b.Value; }
        public static UInt64 operator / (xXorULong a, UInt64 b) { return a.Value / b; }
        public static UInt64 operator / (UInt64 a, xXorULong b) { return a / b.Value; }
        public static UInt64 operator / (xXorULong a, UInt32 b) { return a.Value / b; }
        public static UInt64 operator / (UInt32 a, xXorULong b) { return a / b.Value; }

        /// <summary>
        /// Returns the remainder of the unmasked values, so 7 % 2 gives 1. A zero divisor throws
        /// DivideByZeroException, as with division.
        /// </summary>
        public static UInt64 operator % (xXorULong a, xXorULong b) { return a.Value % b.Value; }
        public static UInt64 operator % (xXorULong a, UInt64 b) { return a.Value % b; }
        public static UInt64 operator % (UInt64 a, xXorULong b) { return a % b.Value; }
        public static UInt64 operator % (xXorULong a, UInt32 b) { return a.Value % b; }
        public static UInt64 operator % (UInt32 a, xXorULong b) { return a % b.Value; }

        // bitwise
        public static UInt64 operator & (xXorULong a, xXorULong b) { return a.Value & b.Value; }
        /// <summary>
        /// Bitwise operators combine the unmasked values, so 12 &amp; 10 gives 8 whatever sKey
        /// holds.
        /// </summary>
        public static UInt64 operator & (xXorULong a, UInt64 b) { return a.Value & b; }
        public static UInt64 operator & (UInt64 a, xXorULong b) { return a & b.Value; }
        public static UInt64 operator & (xXorULong a, UInt32 b) { return a.Value & b; }
        public static UInt64 operator & (UInt32 a, xXorULong b) { return a & b.Value; }

        public static UInt64 operator | (xXorULong a, xXorULong b) { return a.Value | b.Value; }
        public static UInt64 operator | (xXorULong a, UInt64 b) { return a.Value | b; }
        public static UInt64 operator | (UInt64 a, xXorULong b) { return a | b.Value; }
        public static UInt64 operator | (xXorULong a, UInt32 b) { return a.Value | b; }
        public static UInt64 operator | (UInt32 a, xXorULong b) { return a | b.Value; }

        /// <summary>
        /// Both sides are unmasked before the XOR, so x ^ x gives 0 and the stored key plays no
        /// part in the result.
        /// </summary>
        public static UInt64 operator ^ (xXorULong a, xXorULong b) { return a.Value ^ b.Value; }
        public static UInt64 operator ^ (xXorULong a, UInt64 b) { return a.Value ^ b; }
        public static UInt64 operator ^ (UInt64 a, xXorULong b) { return a ^ b.Value; }
        public static UInt64 operator ^ (xXorULong a, UInt32 b) { return a.Value ^ b; }
        public static UInt64 operator ^ (UInt32 a, xXorULong b) { return a ^ b.Value; }

        /// <summary>
        /// For a 64-bit left operand only the low six bits of the shift count are used. So x
        /// &lt;&lt; 64 returns x unchanged, and x &lt;&lt; 65 equals x &lt;&lt; 1.
        /// </summary>
        public static UInt64 operator << (xXorULong a, int b) { return a.Value << b; }
        public static UInt64 operator >> (xXorULong a, int b) { return a.Value >> b; }
        /// <summary>
        /// Flips all 64 bits of the unmasked value, so ~0 gives 18446744073709551615.
        /// </summary>
        public static UInt64 operator ~ (xXorULong a) { return ~a.Value; }

        /// <summary>
        /// This wraps the UInt64 result in a new object and leaves the operand as it was, so x++
        /// yields the old value and any other reference to the old instance keeps it.
        /// </summary>
        public static xXorULong operator ++ (xXorULong a) {
            // The implicit conversion from UInt64 turns the sum back into a wrapper and masks it
            // again. In an unchecked context the largest value + 1 wraps to 0.
            return a.Value + 1;
        }
        public static xXorULong operator -- (xXorULong a) {
            // Follows the same path as ++: 0 - 1 wraps to 18446744073709551615 before being masked
            // into the new instance.
            return a.Value - 1;
        }

        /// <summary>
        /// Compares the unmasked value with the number xConvert.ToUInt64 produces from the
        /// argument, using 0 as its default. Equality is therefore decided by that number rather
        /// than by reference or type.
        /// </summary>
        public override bool Equals (object a) { return Value.Equals (xConvert.ToUInt64(a, 0)); }
        /// <summary>
        /// Hashes the unmasked value, so two distinct instances holding the same number hash alike.
        /// </summary>
        public override int GetHashCode () { return Value.GetHashCode (); }
    }

    //-------------------------------------------------------------------------

    public class xXorUShort {

        /// <summary>
        /// A separate 16-bit key used only by xXorUShort. As with the 64-bit key, changing it
        /// alters how every existing instance reads back.
        /// </summary>
        public static UInt16 sKey = 58790;

        /// <summary>
        /// Holds the masked form of the 16-bit value, read and written only through XOR.
        /// </summary>
        private UInt16 _Value;

        /// <summary>
        /// Masks zero, so Value reads 0 while _Value equals sKey.
        /// </summary>
        public xXorUShort () {
            _Value = XOR (0);
        }
        /// <summary>
        /// Byte widens to UInt16 and binds here. The other numeric types and DateTime have no
        /// implicit conversion to UInt16, so their implicit operators box the argument and go to
        /// the object overload.
        /// </summary>
        public xXorUShort (UInt16 Value) {
            _Value = XOR (Value);
        }
        public xXorUShort (string Value) {
            _Value = XOR (xConvert.ToUInt16 (Value, 0));
        }
        /// <summary>
        /// Leaves the conversion to xConvert.ToUInt16 with 0 as its second argument, including any
        /// narrowing of a wider number such as an Int32 or UInt64.
        /// </summary>
        public xXorUShort (object Value) {
            _Value = XOR (xConvert.ToUInt16 (Value, 0));
        }
        /// <summary>
        /// The cast is needed because ^ on two UInt16 operands promotes both to Int32. The high 16
        /// bits of that result are zero, so the cast loses nothing. With a key of 3, 5 is stored as
        /// 6 and read back as 5.
        /// </summary>
        public static UInt16 XOR (UInt16 Data) {
            return Data = (UInt16)(Data ^ sKey);
        }
        /// <summary>
        /// This is the only route between the masked field and the plain number, and both
        /// directions apply XOR.
        /// </summary>
        public UInt16 Value {
            get { return XOR (_Value); }
            set { _Value = XOR (value); }
        }
        public override string ToString () {
            return Value.ToString ();
        }

        public static implicit operator xXorUShort (string Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (SByte Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Byte Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Int16 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (UInt16 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Int32 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (UInt32 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Int64 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (UInt64 Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Single Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (Double Value) { return new xXorUShort (Value); }
        public static implicit operator xXorUShort (DateTime Value) { return new xXorUShort (Value); }

        /// <summary>
        /// Outgoing conversions unmask first and dereference Object, so a null wrapper throws
        /// NullReferenceException. The Int64 conversion passes its default as a long.
        /// </summary>
        public static implicit operator String (xXorUShort Object) { return xConvert.ToString (Object.Value, null); }
        public static implicit operator SByte (xXorUShort Object) { return xConvert.ToSByte (Object.Value, 0); }
        public static implicit operator Byte (xXorUShort Object) { return xConvert.ToByte (Object.Value, 0); }
        public static implicit operator Int16 (xXorUShort Object) { return xConvert.ToInt16 (Object.Value, 0); }
        public static implicit operator UInt16 (xXorUShort Object) { return xConvert.ToUInt16 (Object.Value, 0); }
        public static implicit operator Int32 (xXorUShort Object) { return xConvert.ToInt32 (Object.Value, 0); }
        public static implicit operator UInt32 (xXorUShort Object) { return xConvert.ToUInt32 (Object.Value, 0); }
        public static implicit operator Int64 (xXorUShort Object) { return xConvert.ToInt64 (Object.Value, (long)0); }
        public static implicit operator UInt64 (xXorUShort Object) { return xConvert.ToUInt64 (Object.Value, 0); }
        public static implicit operator Single (xXorUShort Object) { return xConvert.ToSingle (Object.Value, 0); }
        public static implicit operator Double (xXorUShort Object) { return xConvert.ToDouble (Object.Value, 0); }
        public static implicit operator DateTime (xXorUShort Object) { return xConvert.ToDateTime (Object.Value, new DateTime ()); }

        // relational op
        public static bool operator < (xXorUShort a, xXorUShort b) { return a.Value < b.Value; }
        /// <summary>
        /// The mixed overloads here take Int32 rather than UInt32. The UInt16 value widens to
        /// Int32, so a compare with a negative int is plain integer math: x &lt; -1 is false for
        /// every x.
        /// </summary>
        public static bool operator < (xXorUShort a, UInt16 b) { return a.Value < b; }
        public static bool operator < (UInt16 a, xXorUShort b) { return a < b.Value; }
        public static bool operator < (xXorUShort a, Int32 b) { return a.Value < b; }
        public static bool operator < (Int32 a, xXorUShort b) { return a < b.Value; }

        public static bool operator > (xXorUShort a, xXorUShort b) { return a.Value > b.Value; }
        public static bool operator > (xXorUShort a, UInt16 b) { return a.Value > b; }
        public static bool operator > (UInt16 a, xXorUShort b) { return a > b.Value; }
        public static bool operator > (xXorUShort a, Int32 b) { return a.Value > b; }
        public static bool operator > (Int32 a, xXorUShort b) { return a > b.Value; }

        public static bool operator <= (xXorUShort a, xXorUShort b) { return a.Value <= b.Value; }
        public static bool operator <= (xXorUShort a, UInt16 b) { return a.Value <= b; }
        public static bool operator <= (UInt16 a, xXorUShort b) { return a <= b.Value; }
        public static bool operator <= (xXorUShort a, Int32 b) { return a.Value <= b; }
        public static bool operator <= (Int32 a, xXorUShort b) { return a <= b.Value; }

        public static bool operator >= (xXorUShort a, xXorUShort b) { return a.Value >= b.Value; }
        public static bool operator >= (xXorUShort a, UInt16 b) { return a.Value >= b; }
        public static bool operator >= (UInt16 a, xXorUShort b) { return a >= b.Value; }
        public static bool operator >= (xXorUShort a, Int32 b) { return a.Value >= b; }
        public static bool operator >= (Int32 a, xXorUShort b) { return a >= b.Value; }

        /// <summary>
        /// Null operands are allowed here, as in the 64-bit type: two null wrappers are equal,
        /// while one null and one non-null are not. The mixed overloads below dereference the
        /// wrapper and throw on null.
        /// </summary>
        public static bool operator == (xXorUShort a, xXorUShort b) { return a?.Value == b?.Value; }
        public static bool operator == (xXorUShort a, UInt16 b) { return a.Value == b; }
        public static bool operator == (UInt16 a, xXorUShort b) { return a == b.Value; }
        public static bool operator == (xXorUShort a, Int32 b) { return a.Value == b; }
        public static bool operator == (Int32 a, xXorUShort b) { return a == b.Value; }

        public static bool operator != (xXorUShort a, xXorUShort b) { return a?.Value != b?.Value; }
        public static bool operator != (xXorUShort a, UInt16 b) { return a.Value != b; }
        public static bool operator != (UInt16 a, xXorUShort b) { return a != b.Value; }
        public static bool operator != (xXorUShort a, Int32 b) { return a.Value != b; }
        public static bool operator != (Int32 a, xXorUShort b) { return a != b.Value; }

        // arithmetical
        public static Int32 operator + (xXorUShort a, xXorUShort b) { return a.Value + b.Value; }
        /// <summary>
        /// C# promotes UInt16 operands to Int32, so results are Int32 and do not wrap at 16 bits:
        /// 65535 + 1 gives 65536, and 0 - 1 gives -1. The result is a plain number, not a wrapper.
        /// </summary>
        public static Int32 operator + (xXorUShort a, UInt16 b) { return a.Value + b; }
        public static Int32 operator + (UInt16 a, xXorUShort b) { return a + b.Value; }
        public static Int32 operator + (xXorUShort a, Int32 b) { return a.Value + b; }
        public static Int32 operator + (Int32 a, xXorUShort b) { return a + b.Value; }

        /// <summary>
        /// Concatenates the decimal text of the unmasked value, so "n=" + x with Value 7 gives
        /// "n=7".
        /// </summary>
        public static String operator + (string a, xXorUShort b) { return a + b.Value; }
        public static String operator + (xXorUShort a, string b) { return a.Value + b; }

        public static Int32 operator - (xXorUShort a, xXorUShort b) { return a.Value - b.Value; }
        public static Int32 operator - (xXorUShort a, UInt16 b) { return a.Value - b; }
        public static Int32 operator - (UInt16 a, xXorUShort b) { return a - b.Value; }
        public static Int32 operator - (xXorUShort a, Int32 b) { return a.Value - b; }
        public static Int32 operator - (Int32 a, xXorUShort b) { return a - b.Value; }

        public static Int32 operator * (xXorUShort a, xXorUShort b) { return a.Value * b.Value; }
        public static Int32 operator * (xXorUShort a, UInt16 b) { return a.Value * b; }
        public static Int32 operator * (UInt16 a, xXorUShort b) { return a * b.Value; }
        public static Int32 operator * (xXorUShort a, Int32 b) { return a.Value * b; }
        public static Int32 operator * (Int32 a, xXorUShort b) { return a * b.Value; }

        /// <summary>
        /// Integer division on the widened values truncates toward zero, and a zero divisor throws
        /// DivideByZeroException. Because the Int32 overloads accept negative numbers, 7 / -2 gives
        /// -3.
        /// </summary>
        public static Int32 operator / (xXorUShort a, xXorUShort b) { return a.Value / b.Value; }
        public static Int32 operator / (xXorUShort a, UInt16 b) { return a.Value / b; }
        public static Int32 operator / (UInt16 a, xXorUShort b) { return a / b.Value; }
        public static Int32 operator / (xXorUShort a, Int32 b) { return a.Value / b; }
        public static Int32 operator / (Int32 a, xXorUShort b) { return a / b.Value; }

        /// <summary>
        /// The remainder takes the sign of the dividend, so -7 % x with Value 2 gives -1.
        /// </summary>
        public static Int32 operator % (xXorUShort a, xXorUShort b) { return a.Value % b.Value; }
        public static Int32 operator % (xXorUShort a, UInt16 b) { return a.Value % b; }
        public static Int32 operator % (UInt16 a, xXorUShort b) { return a % b.Value; }
        public static Int32 operator % (xXorUShort a, Int32 b) { return a.Value % b; }
        public static Int32 operator % (Int32 a, xXorUShort b) { return a % b.Value; }

        // bitwise
        public static Int32 operator & (xXorUShort a, xXorUShort b) { return a.Value & b.Value; }
        /// <summary>
        /// Bitwise results are Int32 as well, and an Int32 operand brings its sign bits through: x
        /// | -65536 with Value 1 gives -65535.
        /// </summary>
        public static Int32 operator & (xXorUShort a, UInt16 b) { return a.Value & b; }
        public static Int32 operator & (UInt16 a, xXorUShort b) { return a & b.Value; }
        public static Int32 operator & (xXorUShort a, Int32 b) { return a.Value & b; }
        public static Int32 operator & (Int32 a, xXorUShort b) { return a & b.Value; }

        public static Int32 operator | (xXorUShort a, xXorUShort b) { return a.Value | b.Value; }
        public static Int32 operator | (xXorUShort a, UInt16 b) { return a.Value | b; }
        public static Int32 operator | (UInt16 a, xXorUShort b) { return a | b.Value; }
        public static Int32 operator | (xXorUShort a, Int32 b) { return a.Value | b; }
        public static Int32 operator | (Int32 a, xXorUShort b) { return a | b.Value; }

        public static Int32 operator ^ (xXorUShort a, xXorUShort b) { return a.Value ^ b.Value; }
        public static Int32 operator ^ (xXorUShort a, UInt16 b) { return a.Value ^ b; }
        public static Int32 operator ^ (UInt16 a, xXorUShort b) { return a ^ b.Value; }
        public static Int32 operator ^ (xXorUShort a, Int32 b) { return a.Value ^ b; }
        public static Int32 operator ^ (Int32 a, xXorUShort b) { return a ^ b.Value; }

        /// <summary>
        /// Shifts act on the Int32 promotion, so no bits are lost at 16: 1 &lt;&lt; 16 gives 65536.
        /// Only the low five bits of the count are used, so &lt;&lt; 32 leaves the value unchanged.
        /// </summary>
        public static Int32 operator << (xXorUShort a, int b) { return a.Value << b; }
        public static Int32 operator >> (xXorUShort a, int b) { return a.Value >> b; }
        /// <summary>
        /// Flips all 32 bits of the promoted value, so ~0 gives -1 rather than 65535.
        /// </summary>
        public static Int32 operator ~ (xXorUShort a) { return ~a.Value; }

        /// <summary>
        /// The cast narrows the Int32 sum back to 16 bits, so 65535 + 1 becomes 0. As with the
        /// 64-bit type, the operand instance is left as it was and a new instance is returned.
        /// </summary>
        public static xXorUShort operator ++ (xXorUShort a) {
            return (UInt16)(a.Value + 1);
        }
        public static xXorUShort operator -- (xXorUShort a) {
            // In an unchecked context 0 - 1 is -1. The cast to UInt16 turns it into 65535 before
            // the implicit conversion masks it into the new instance.
            return (UInt16)(a.Value - 1);
        }

        /// <summary>
        /// Compares the unmasked value with xConvert.ToUInt16 of the argument, using 0 as its
        /// default, so equality depends on the converted number rather than on reference.
        /// </summary>
        public override bool Equals (object a) { return Value.Equals(xConvert.ToUInt16 (a, 0)); }
        /// <summary>
        /// Hashes the unmasked value, so equal numbers hash alike across instances.
        /// </summary>
        public override int GetHashCode () { return Value.GetHashCode (); }
    }

    //-------------------------------------------------------------------------
}
