/*
 * Holds one byte as two copies, each XORed with its own static key, and checks on every read that
 * both copies unmask to the same value. Every constructor and the Value setter write both copies;
 * the Value getter unmasks and compares them, throwing when they disagree. Conversions,
 * comparisons and arithmetic all go through Value, so any of them can throw for an inconsistent
 * instance. Arithmetic results come back as plain int or string, not as new instances, and
 * conversions to and from other types go through xConvert.
 */
namespace Velvero {

    using System;

    public class xXorByte {
        /// <summary>
        /// The keys are public and mutable, and Value unmasks with whatever keys are current at
        /// read time. Changing either key after instances exist makes those instances decode
        /// differently and usually fail the check.
        /// </summary>
        public static byte sKey1 = ( byte )'w';
        public static byte sKey2 = ( byte )'C';

        /// <summary>
        /// The two masked copies. Writing one field directly, without writing the matching value to
        /// the other, breaks the check and makes Value throw.
        /// </summary>
        public byte _Value1;
        public byte _Value2;

        /// <summary>
        /// Stores zero masked, so the fields hold the keys themselves and Value reads 0.
        /// </summary>
        public xXorByte () {
            this._Value1 = XOR1( 0 );
            this._Value2 = XOR2( 0 );
        }

        /// <summary>
        /// Example with value 5: the stored pair is 5 ^ sKey1 and 5 ^ sKey2, and unmasking each
        /// with its own key gives 5 back in both.
        /// </summary>
        public xXorByte ( byte Value ) {
            this._Value1 = XOR1( Value );
            this._Value2 = XOR2( Value );
        }

        /// <summary>
        /// The string is converted twice, once for each copy.
        /// </summary>
        public xXorByte ( string Value ) {
            this._Value1 = XOR1( xConvert.ToByte( Value, ( byte )0 ) );
            this._Value2 = XOR2( xConvert.ToByte( Value, ( byte )0 ) );
        }

        /// <summary>
        /// int, float, DateTime and the other non-byte sources in the implicit operators below box
        /// into this overload, because none of them converts implicitly to byte or string.
        /// </summary>
        public xXorByte ( object Value ) {
            this._Value1 = XOR1( xConvert.ToByte( Value, ( byte )0 ) );
            this._Value2 = XOR2( xConvert.ToByte( Value, ( byte )0 ) );
        }

        /// <summary>
        /// XOR with the same key undoes itself, so this one function both masks and unmasks:
        /// XOR1(XOR1(x)) is x. The compound assignment changes only the local copy of the argument.
        /// </summary>
        public static byte XOR1 ( byte Data ) {
            return ( byte )(Data ^= sKey1);
        }

        public static byte XOR2 ( byte Data ) {
            return ( byte )(Data ^= sKey2);
        }

        public byte Value {
            get {

                // Each copy is unmasked with its own key; for an intact instance, both yield the
                // stored byte.
                byte v1 = XOR1( this._Value1 );
                byte v2 = XOR2( this._Value2 );

                if(v1 == v2)
                    return v1;

                throw new Exception( "Error : XOR" );
            }

            // The setter rewrites both copies, which also makes an instance whose copies had
            // diverged readable again.
            set {
                this._Value1 = XOR1( value );
                this._Value2 = XOR2( value );
            }
        }

        /// <summary>
        /// Goes through Value, so ToString throws for an inconsistent instance.
        /// </summary>
        public override string ToString () {
            return this.Value.ToString();
        }

        // Stirng
        public static implicit operator xXorByte ( string Value ) {
            return new xXorByte( Value );
        }

        // sbyte
        public static implicit operator xXorByte ( sbyte Value ) {
            return new xXorByte( Value );
        }

        // byte
        public static implicit operator xXorByte ( byte Value ) {
            return new xXorByte( Value );
        }

        // short
        public static implicit operator xXorByte ( short Value ) {
            return new xXorByte( Value );
        }

        // ushort
        public static implicit operator xXorByte ( ushort Value ) {
            return new xXorByte( Value );
        }

        // int
        public static implicit operator xXorByte ( int Value ) {
            return new xXorByte( Value );
        }

        // uint
        public static implicit operator xXorByte ( uint Value ) {
            return new xXorByte( Value );
        }

        // long
        public static implicit operator xXorByte ( long Value ) {
            return new xXorByte( Value );
        }

        // ulong
        public static implicit operator xXorByte ( ulong Value ) {
            return new xXorByte( Value );
        }

        // float
        public static implicit operator xXorByte ( float Value ) {
            return new xXorByte( Value );
        }

        // double
        public static implicit operator xXorByte ( double Value ) {
            return new xXorByte( Value );
        }

        // DateTime
        public static implicit operator xXorByte ( DateTime Value ) {
            return new xXorByte( Value );
        }





        // Stirng
        public static implicit operator string ( xXorByte Object ) {
            // In this conversion and the ones below, a null instance throws NullReferenceException
            // when Object.Value is read.
            return xConvert.ToString( Object.Value );
        }

        // sbyte
        public static implicit operator sbyte ( xXorByte Object ) {
            return xConvert.ToSByte( Object.Value, ( sbyte )0 );
        }

        // byte
        public static implicit operator byte ( xXorByte Object ) {
            return xConvert.ToByte( Object.Value, ( byte )0 );
        }

        // short
        public static implicit operator short ( xXorByte Object ) {
            return xConvert.ToInt16( Object.Value, ( short )0 );
        }

        // ushort
        public static implicit operator ushort ( xXorByte Object ) {
            return xConvert.ToUInt16( Object.Value, ( ushort )0 );
        }

        // int
        public static implicit operator int ( xXorByte Object ) {
            return xConvert.ToInt32( Object.Value, ( int )0 );
        }

        // uint
        public static implicit operator uint ( xXorByte Object ) {
            return xConvert.ToUInt32( Object.Value, ( uint )0 );
        }

        // long
        public static implicit operator long ( xXorByte Object ) {
            return xConvert.ToInt64( Object.Value, ( long )0 );
        }

        // ulong
        public static implicit operator ulong ( xXorByte Object ) {
            return xConvert.ToUInt64( Object.Value, ( ulong )0 );
        }

        // float
        public static implicit operator float ( xXorByte Object ) {
            return xConvert.ToSingle( Object.Value, ( float )0 );
        }

        // double
        public static implicit operator double ( xXorByte Object ) {
            return xConvert.ToDouble( Object.Value, ( double )0 );
        }

        // DateTime
        public static implicit operator DateTime ( xXorByte Object ) {
            return xConvert.ToDateTime( Object.Value, default( DateTime ) );
        }






        // <
        public static bool operator < ( xXorByte a, xXorByte b ) { return a.Value < b.Value; }
        /// <summary>
        /// Comparing with a byte promotes both sides to int before comparing.
        /// </summary>
        public static bool operator < ( xXorByte a, byte b ) { return a.Value < b; }
        public static bool operator < ( byte a, xXorByte b ) { return a < b.Value; }

        // int : byte -> int
        public static bool operator < ( xXorByte a, int b ) { return a.Value < b; }
        /// <summary>
        /// The int overloads compare over the full int range, so x &lt; 300 holds for every stored
        /// byte and x &lt; -1 for none.
        /// </summary>
        public static bool operator < ( int a, xXorByte b ) { return a < b.Value; }




        // >
        public static bool operator > ( xXorByte a, xXorByte b ) { return a.Value > b.Value; }
        public static bool operator > ( xXorByte a, byte b ) { return a.Value > b; }
        public static bool operator > ( byte a, xXorByte b ) { return a > b.Value; }

        // int : byte -> int
        public static bool operator > ( xXorByte a, int b ) { return a.Value > b; }
        public static bool operator > ( int a, xXorByte b ) { return a > b.Value; }




        // <=
        public static bool operator <= ( xXorByte a, xXorByte b ) { return a.Value <= b.Value; }
        public static bool operator <= ( xXorByte a, byte b ) { return a.Value <= b; }
        public static bool operator <= ( byte a, xXorByte b ) { return a <= b.Value; }

        // int : byte -> int
        public static bool operator <= ( xXorByte a, int b ) { return a.Value <= b; }
        public static bool operator <= ( int a, xXorByte b ) { return a <= b.Value; }




        // >=
        public static bool operator >= ( xXorByte a, xXorByte b ) { return a.Value >= b.Value; }
        public static bool operator >= ( xXorByte a, byte b ) { return a.Value >= b; }
        public static bool operator >= ( byte a, xXorByte b ) { return a >= b.Value; }

        // int : byte -> int
        public static bool operator >= ( xXorByte a, int b ) { return a.Value >= b; }
        public static bool operator >= ( int a, xXorByte b ) { return a >= b.Value; }




        // ==
        public static bool operator == ( xXorByte a, xXorByte b ) { return a?.Value == b?.Value; }
        /// <summary>
        /// Comparing with null gives true only when both sides are null; a null side with a number
        /// throws.
        /// </summary>
        public static bool operator == ( xXorByte a, byte b ) { return a.Value == b; }
        public static bool operator == ( byte a, xXorByte b ) { return a == b.Value; }

        // int : byte -> int
        public static bool operator == ( xXorByte a, int b ) { return a.Value == b; }
        /// <summary>
        /// An int outside 0..255, such as 256, never equals any instance.
        /// </summary>
        public static bool operator == ( int a, xXorByte b ) { return a == b.Value; }




        // !=
        public static bool operator != ( xXorByte a, xXorByte b ) { return a?.Value != b?.Value; }
        public static bool operator != ( xXorByte a, byte b ) { return a.Value != b; }
        public static bool operator != ( byte a, xXorByte b ) { return a != b.Value; }

        // int : byte -> int
        public static bool operator != ( xXorByte a, int b ) { return a.Value != b; }
        public static bool operator != ( int a, xXorByte b ) { return a != b.Value; }




        // +( int )
        // xXorByte : xXorByte -> byte -> int
        public static int operator + ( xXorByte a, xXorByte b ) { return a.Value + b.Value; }
        /// <summary>
        /// Arithmetic widens to int and returns int without wrapping: a value of 200 plus 100 gives
        /// 300, not 44.
        /// </summary>
        public static int operator + ( xXorByte a, byte b ) { return a.Value + b; }
        public static int operator + ( byte a, xXorByte b ) { return a + b.Value; }

        // xXorByte : int
        public static int operator + ( xXorByte a, int b ) { return a.Value + b; }
        public static int operator + ( int a, xXorByte b ) { return a + b.Value; }

        // string : xXorByte -> ToString
        public static string operator + ( string a, xXorByte b ) { return a + b.Value; }
        /// <summary>
        /// Concatenation uses the byte's decimal text: "n=" + x with Value 5 gives "n=5".
        /// </summary>
        public static string operator + ( xXorByte a, string b ) { return a.Value + b; }




        // -(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator - ( xXorByte a, xXorByte b ) { return a.Value - b.Value; }
        /// <summary>
        /// Subtraction can go below zero: 3 - 5 gives -2.
        /// </summary>
        public static int operator - ( xXorByte a, byte b ) { return a.Value - b; }
        public static int operator - ( byte a, xXorByte b ) { return a - b.Value; }

        // xXorByte : int
        public static int operator - ( xXorByte a, int b ) { return a.Value - b; }
        public static int operator - ( int a, xXorByte b ) { return a - b.Value; }




        // *(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator * ( xXorByte a, xXorByte b ) { return a.Value * b.Value; }
        /// <summary>
        /// Products can exceed a byte: 200 * 2 gives 400.
        /// </summary>
        public static int operator * ( xXorByte a, byte b ) { return a.Value * b; }
        public static int operator * ( byte a, xXorByte b ) { return a * b.Value; }

        // xXorByte : int
        public static int operator * ( xXorByte a, int b ) { return a.Value * b; }
        public static int operator * ( int a, xXorByte b ) { return a * b.Value; }




        // /(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator / ( xXorByte a, xXorByte b ) { return a.Value / b.Value; }
        /// <summary>
        /// Division and remainder are integer operations, and a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        public static int operator / ( xXorByte a, byte b ) { return a.Value / b; }
        public static int operator / ( byte a, xXorByte b ) { return a / b.Value; }

        // xXorByte : int
        public static int operator / ( xXorByte a, int b ) { return a.Value / b; }
        public static int operator / ( int a, xXorByte b ) { return a / b.Value; }




        // %(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator % ( xXorByte a, xXorByte b ) { return a.Value % b.Value; }
        public static int operator % ( xXorByte a, byte b ) { return a.Value % b; }
        public static int operator % ( byte a, xXorByte b ) { return a % b.Value; }

        // xXorByte : int
        public static int operator % ( xXorByte a, int b ) { return a.Value % b; }
        public static int operator % ( int a, xXorByte b ) { return a % b.Value; }




        // &(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator & ( xXorByte a, xXorByte b ) { return a.Value & b.Value; }
        /// <summary>
        /// Bitwise results are int: 0xF0 &amp; 0x3C gives 0x30.
        /// </summary>
        public static int operator & ( xXorByte a, byte b ) { return a.Value & b; }
        public static int operator & ( byte a, xXorByte b ) { return a & b.Value; }

        // xXorByte : int
        public static int operator & ( xXorByte a, int b ) { return a.Value & b; }
        public static int operator & ( int a, xXorByte b ) { return a & b.Value; }




        // |(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator | ( xXorByte a, xXorByte b ) { return a.Value | b.Value; }
        public static int operator | ( xXorByte a, byte b ) { return a.Value | b; }
        public static int operator | ( byte a, xXorByte b ) { return a | b.Value; }

        // xXorByte : int
        public static int operator | ( xXorByte a, int b ) { return a.Value | b; }
        public static int operator | ( int a, xXorByte b ) { return a | b.Value; }




        // ^(int)
        // xXorByte : xXorByte -> byte -> int
        public static int operator ^ ( xXorByte a, xXorByte b ) { return a.Value ^ b.Value; }
        public static int operator ^ ( xXorByte a, byte b ) { return a.Value ^ b; }
        public static int operator ^ ( byte a, xXorByte b ) { return a ^ b.Value; }

        // xXorByte : int
        public static int operator ^ ( xXorByte a, int b ) { return a.Value ^ b; }
        /// <summary>
        /// Xor with an int keeps the int's high bits: Value 1 ^ 256 gives 257.
        /// </summary>
        public static int operator ^ ( int a, xXorByte b ) { return a ^ b.Value; }




        // <<
        // xXorByte : int
        public static int operator << ( xXorByte a, int b ) { return a.Value << b; }




        // >>
        // xXorByte : int
        public static int operator >> ( xXorByte a, int b ) { return a.Value >> b; }

        // ~
        public static int operator ~ ( xXorByte a ) { return ~a.Value; }




        // ++
        public static xXorByte operator ++ ( xXorByte a ) {
            // Wraps within a byte, so 255 becomes 0. The operand is left as it was and a new
            // instance is returned, so other references keep the old value and x++ yields it.
            byte t = ( byte )(a.Value + 1);
            // The cast goes through the implicit byte conversion, which builds a fresh masked
            // pair.
            return ( xXorByte )t;
        }


        // --
        public static xXorByte operator -- ( xXorByte a ) {
            // Wraps the other way in the default unchecked context: 0 - 1 cast to byte is 255.
            byte t = ( byte )(a.Value - 1);
            return ( xXorByte )t;
        }

        /// <summary>
        /// Equality is judged by byte value through xConvert.ToByte, and GetHashCode hashes that
        /// same byte, so instances holding equal bytes hash alike.
        /// </summary>
        public override bool Equals ( object a ) {
            return this.Value.Equals( xConvert.ToByte( a ) );
        }

        public override int GetHashCode () {
            return this.Value.GetHashCode();
        }
    }
}
