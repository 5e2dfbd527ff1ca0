/*
 * Answers two questions about an integer's bits for every built-in integral type: how many bits
 * are set (BitCount) and how many binary digits its magnitude needs (BitSize). Each overload
 * stands alone and keeps no state. BitCount works on the raw two's-complement pattern. The signed
 * BitSize overloads drop the sign first, and the float and double overloads scale by a power of
 * ten before measuring.
 */
namespace Velvero {

    using System;

    public class xBit {

        /// <summary>
        /// Each pass clears the lowest set bit, so the loop runs once per set bit. A negative input
        /// counts its two's-complement bits. For example, -1 gives 8, and -128 gives 1 because
        /// (sbyte)(-129) wraps to 127 and -128 &amp; 127 is 0.
        /// </summary>
        public static int BitCount ( sbyte n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( sbyte )( n - 1 );
            }

            return count;
        }

        public static int BitCount ( byte n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( byte )( n - 1 );
            }

            return count;
        }

        public static int BitCount ( short n ) {

            int count = 0;


            while(n != 0) {
                ++count;
                n &= ( short )( n - 1 );
            }

            return count;
        }

        public static int BitCount ( ushort n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( ushort )( n - 1 );
            }

            return count;
        }

        /// <summary>
        /// Example: 12 (1100) becomes 12 &amp; 11 = 8, then 8 &amp; 7 = 0, so the count is 2. For
        /// int.MinValue, n - 1 wraps to int.MaxValue in the default unchecked context, and the
        /// result is 1.
        /// </summary>
        public static int BitCount ( int n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( n - 1 );
            }

            return count;
        }

        public static int BitCount ( uint n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( n - 1 );
            }

            return count;
        }

        public static int BitCount ( long n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( n - 1 );
            }

            return count;
        }

        public static int BitCount ( ulong n ) {

            int count = 0;

            while(n != 0) {
                ++count;
                n &= ( n - 1 );
            }

            return count;
        }

        /// <summary>
        /// Returns the number of binary digits in |n|, with zero counted as one digit. For example,
        /// 5 and -5 (101) both give 3, and 127 gives 7.
        /// </summary>
        public static int BitSize ( sbyte n ) {

            if(n == 0)
                return 1;

            // Math.Abs throws OverflowException for the minimum value, because its magnitude has
            // no positive sbyte. This case is answered directly with the full width, which matches
            // the 8 digits that 128 needs.
            if(sbyte.MinValue == n)
                return 8;

            n = ( sbyte )System.Math.Abs( n );

            int size = 0;

            // n is non-negative here, so the arithmetic shift reaches 0 and the count ends at the
            // position of the highest set bit.
            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        /// <summary>
        /// Unsigned overloads need no sign handling: 255 gives 8 and 1 gives 1.
        /// </summary>
        public static int BitSize ( byte n ) {

            if(n == 0)
                return 1;

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( short n ) {

            if(n == 0)
                return 1;

            if(short.MinValue == n)
                return 16;

            n = ( short )System.Math.Abs( n );

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( ushort n ) {

            if(n == 0)
                return 1;

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( int n ) {

            if(n == 0)
                return 1;

            if(int.MinValue == n)
                return 32;

            n = System.Math.Abs( n );

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( uint n ) {

            if(n == 0)
                return 1;

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( long n ) {

            if(n == 0)
                return 1;

            if(long.MinValue == n)
                return 64;

            n = System.Math.Abs( n );

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        public static int BitSize ( ulong n ) {

            if(n == 0)
                return 1;

            int size = 0;

            while(n != 0) {
                ++size;
                n >>= 1;
            }

            return size;
        }

        /// <summary>
        /// Measures a decimal value with point fractional digits kept. |n| is multiplied by
        /// 10^point and truncated to a whole number before its digits are counted. For example,
        /// 1.239 with point 2 becomes 123.9, truncates to 123 and gives 7; 1.5 with point 2 becomes
        /// 150 and gives 8.
        /// </summary>
        public static int BitSize ( float n, int point ) {

            ulong u = ( ulong )(System.Math.Abs( n ) * System.Math.Pow( 10, point ));

            // A scaled product under 1, such as 0.004 with point 2, truncates to 0 and is reported
            // as one digit.
            if(u == 0)
                return 1;

            int size = 0;

            while(u != 0) {
                ++size;
                u >>= 1;
            }

            return size;
        }

        /// <summary>
        /// Same steps at double precision; the float overload widens its float result to double
        /// only when multiplying, so any rounding already in n carries into the product.
        /// </summary>
        public static int BitSize ( double n, int point ) {

            ulong u = ( ulong )(System.Math.Abs( n ) * System.Math.Pow( 10, point ));

            if(u == 0)
                return 1;

            int size = 0;

            while(u != 0) {
                ++size;
                u >>= 1;
            }

            return size;
        }
    }
}
