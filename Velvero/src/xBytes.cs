/*
 * Converts between integers and big-endian byte runs, and between bytes and upper-case hex text,
 * using static helpers on a struct that holds no instance state. The readers and writers are
 * mirror pairs: a value written with ToBytes at an offset reads back unchanged with the matching
 * To* method at that offset. The array methods do not check bounds, so the caller must supply at
 * least four or eight bytes from the offset.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Velvero
{
    public struct xBytes
    {
        /// <summary>
        /// Indexing by a nibble from 0 to 15 gives its upper-case digit.
        /// </summary>
        private const string HEXCODE = "0123456789ABCDEF";

        public static Int32 ToInt32(Byte Value)
        {
            // A Byte is already 0..255, so the mask leaves it unchanged and the result is never
            // negative.
            return Value & 0xFF;
        }
        public static Int32 ToInt32(Byte[] Value, Int32 Offset = 0)
        {
            Int32 result = 0;
            for (int i = 0; i < 4; i++)
            {
                // The most significant byte comes first, so bytes 01 02 03 04 give 0x01020304. The
                // first byte ends up in the top eight bits, so a first byte of 0x80 or more yields
                // a negative Int32.
                result = (result << 8) + (Value[Offset + i] & 0xFF);
            }
            return result;
        }
        public static UInt32 ToUInt32(Byte[] Value, Int32 Offset = 0)
        {
            UInt32 result = 0;
            for (int i = 0; i < 4; i++)
            {
                // Same order as the signed reader, but a leading 0x80 byte gives a large positive
                // value instead of a negative one.
                result = (result << 8) + (UInt32)(Value[Offset + i] & 0xFF);
            }
            return result;
        }

        public static Int64 ToInt64(Byte[] Value, Int32 Offset = 0)
        {
            Int64 result = 0;
            for (int i = 0; i < 8; i++)
            {
                // Eight passes put the first byte in bits 56..63; bytes 00 00 00 00 00 00 01 00
                // give 256.
                result = (result << 8) + (Value[Offset + i] & 0xFF);
            }
            return result;
        }
        public static UInt64 ToUInt64(Byte[] Value, Int32 Offset = 0)
        {
            UInt64 result = 0;
            for (int i = 0; i < 8; i++)
            {
                result = (result << 8) + (UInt64)(Value[Offset + i] & 0xFF);
            }
            return result;
        }


        public static void ToBytes(Int32 Value, Byte[] Output, Int32 Offset = 0)
        {
            for (int i = 0; i < 4; i++)
            {
                // The shift counts come out as 56, 48, 40 and 32. C# keeps only the low five bits
                // of a shift count on a 32-bit operand, which gives 24, 16, 8 and 0, so 0x01020304
                // writes 01 02 03 04.
                Output[Offset + i] = (Byte)(Value >> ((4 * 2 - 1) - i) * 8);
            }
        }
        public static void ToBytes(UInt32 Value, Byte[] Output, Int32 Offset = 0)
        {
            for (int i = 0; i < 4; i++)
            {
                Output[Offset + i] = (Byte)(Value >> ((4 * 2 - 1) - i) * 8);
            }
        }

        public static void ToBytes(Int64 Value, Byte[] Output, Int32 Offset = 0)
        {
            for (int i = 0; i < 8; i++)
            {
                // The shifts run from 56 down to 0 in steps of 8, so the high byte is written
                // first, and the cast keeps only the low eight bits.
                Output[Offset + i] = (Byte)(Value >> ((8 - 1) - i) * 8);
            }
        }
        public static void ToBytes(UInt64 Value, Byte[] Output, Int32 Offset = 0)
        {
            for (int i = 0; i < 8; i++)
            {
                Output[Offset + i] = (Byte)(Value >> ((8 - 1) - i) * 8);
            }
        }


        public static Byte[] ToBytesFromHexString(String Value)
        {
            // Empty or odd-length input returns null rather than throwing.
            if (String.IsNullOrEmpty(Value)) { return null; }
            int Length = Value.Length;
            if (Length % 2 == 1) { return null; }
            Length = Length / 2;
            Byte[] Buffer = new Byte[Length];
            for (int i = 0; i < Length; i++)
            {
                // Each two-character pair is parsed as hex, and leading or trailing spaces are
                // allowed, so " A" reads as 10. A character that is neither hex nor a space throws
                // FormatException.
                Buffer[i] = Convert.ToByte(Int16.Parse(Value.Substring(i * 2, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier));
            }
            return Buffer;
        }
        public static String ToHexString(Byte Value)
        {
            StringBuilder Buffer = new StringBuilder(3);
            // The high nibble comes first, so 0x3C gives "3C".
            Buffer.Append(HEXCODE[(Value >> 4)]);
            Buffer.Append(HEXCODE[(Value & 0xF)]);
            return Buffer.ToString();
        }
        public static String ToHexString(Byte[] Value, Int32 Offset, Int32 Count)
        {
            // A null array gives null, and a Count of zero gives an empty string.
            if (Value == null) { return null; }

            StringBuilder Buffer = new StringBuilder();
            for (int i = Offset; i < Offset + Count; i++)
            {
                Buffer.Append(HEXCODE[(Value[i] >> 4)]);
                Buffer.Append(HEXCODE[(Value[i] & 0xF)]);
            }
            return Buffer.ToString();
        }

        public static Boolean Equals(Byte[] array1, Byte[] array2)
        {
            // This also returns true when both are null.
            if (array1 == array2) return true;
            if (array1 == null || array2 == null) return false;
            if (array1.Length != array2.Length) return false;
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i]) return false;
            }
            return true;
        }
    }
}
