/*
 * Wraps System.Convert in static overloads that change a value from one type to another and return
 * a caller-supplied Default instead of throwing. Each overload with a Default parameter runs a
 * single conversion inside a catch-all try, so any exception becomes Default. Every target type
 * gets one overload per source type, plus overloads for the xXor wrapper types, which either cast
 * the wrapper to string and parse it or read its Value property. Overloads taking object call
 * ToString first and parse that text, so they follow string parsing rules rather than the boxed
 * value's own conversion. ChangeType and EqualValue handle runtime-typed values the same
 * string-based way, and two helpers pack a long into two ints and split it back.
 */
using System;

namespace Velvero
{
    /// <summary>
    /// Declared as a struct, but it has only static members and no fields, so an instance carries
    /// no state and every call goes through the type name. Overloads are picked at compile time
    /// from the static type of the argument, so a boxed int passed as object takes the object
    /// overload, not the int one.
    /// </summary>
    public struct xConvert
    {
        #region boolean
        /// <summary>
        /// A failed conversion and a genuine result equal to Default look the same to the caller.
        /// With the default of false, a caller that has to detect failure should pass a Default it
        /// cannot otherwise get. The bool-to-bool overload cannot fail and returns its input.
        /// </summary>
        public static bool ToBoolean(bool      Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// Numeric sources map zero to false and any other value to true, so -1 and 200 both give
        /// true and this overload never reaches the catch.
        /// </summary>
        public static bool ToBoolean(sbyte     Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(byte      Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(short     Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(ushort    Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(int       Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(uint      Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(long      Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(ulong     Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// For floating-point sources the test is value != 0, so NaN counts as true and only 0.0 or
        /// -0.0 gives false.
        /// </summary>
        public static bool ToBoolean(float     Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(double    Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        public static bool ToBoolean(decimal   Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// System.Convert has no DateTime-to-bool conversion and always throws InvalidCastException
        /// here, so this overload always returns Default.
        /// </summary>
        public static bool ToBoolean(DateTime  Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// Char-to-bool is also an invalid cast in System.Convert, so any character, including '1'
        /// or 't', returns Default.
        /// </summary>
        public static bool ToBoolean(char      Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// Only "True" or "False" are accepted, ignoring case and surrounding whitespace. "1",
        /// "yes" or "" throw FormatException and return Default. A null string is not an error in
        /// Convert.ToBoolean and gives false.
        /// </summary>
        public static bool ToBoolean(string    Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value                   ); }catch{ return Default; } }
        /// <summary>
        /// The object is turned into text before parsing, so a boxed true becomes "True" and
        /// parses, but a boxed 1 becomes "1" and returns Default. A null Value throws
        /// NullReferenceException on ToString, which also ends in Default.
        /// </summary>
        public static bool ToBoolean(object    Value , bool Default=default(bool)){ try { return Convert.ToBoolean  (Value.ToString()        ); }catch{ return Default; } }
        #endregion
        #region sbyte
        /// <summary>
        /// true converts to 1 and false to 0 for every integer target in this struct.
        /// </summary>
        public static sbyte ToSByte(bool      Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(sbyte     Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// sbyte holds -128..127, so any byte above 127 overflows and returns Default: 127 gives
        /// 127, 128 gives Default.
        /// </summary>
        public static sbyte ToSByte(byte      Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(short     Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// ushort values above 127 overflow into Default the same way as byte.
        /// </summary>
        public static sbyte ToSByte(ushort    Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(int       Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(uint      Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(long      Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(ulong     Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Floating-point sources are rounded to the nearest integer, with halves going to the even
        /// neighbour, before the range check. So 2.5 gives 2, 3.5 gives 4, 126.6 gives 127, and
        /// 127.5 rounds to 128, overflows and returns Default.
        /// </summary>
        public static sbyte ToSByte(float     Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(double    Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        public static sbyte ToSByte(decimal   Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A DateTime cannot be converted to any integer type by System.Convert, so this overload,
        /// like the DateTime overloads of the other integer targets, always returns Default.
        /// </summary>
        public static sbyte ToSByte(DateTime  Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Uses the character's UTF-16 code unit: 'A' is 65 and fits, while any character above 127
        /// overflows and returns Default.
        /// </summary>
        public static sbyte ToSByte(char      Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses the text as a decimal integer in the current culture, allowing surrounding
        /// whitespace and a leading sign. "12" works, "1.0", "0x10" and "" return Default, and a
        /// null string gives 0 without an exception.
        /// </summary>
        public static sbyte ToSByte(string    Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Goes through ToString, so a boxed 3.0 becomes "3" and parses, but a boxed 2.5 becomes
        /// "2.5" and returns Default instead of the rounded 2 the double overload gives.
        /// </summary>
        public static sbyte ToSByte(object    Value , sbyte Default=default(sbyte)){ try { return Convert.ToSByte (Value.ToString()         ); }catch{ return Default; } }
        /// <summary>
        /// The wrapper is cast to string first and then parsed with the same rules as the string
        /// overload, so an exception from the cast also yields Default.
        /// </summary>
        public static sbyte ToSByte(xXorString  Value  , sbyte Default=default(sbyte)){ try { return Convert.ToSByte ( (string)Value          ); }catch{ return Default; } }
        /// <summary>
        /// Reads the wrapper's Value property.
        /// </summary>
        public static sbyte ToSByte(xXorSByte   Value  , sbyte Default=default(sbyte)){ try { return Value.Value                  ; }catch{ return Default; } }
        #endregion
        #region byte
        /// <summary>
        /// Shares the bool rule above: true gives 1, false gives 0.
        /// </summary>
        public static byte ToByte(bool      Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// byte holds 0..255, so any negative sbyte returns Default: -1 gives Default, 5 gives 5.
        /// </summary>
        public static byte ToByte(sbyte     Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(byte      Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(short     Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(ushort    Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Ints outside 0..255 overflow and return Default: 255 gives 255, 256 gives Default.
        /// </summary>
        public static byte ToByte(int       Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(uint      Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(long      Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Large unsigned values are range-checked too, so anything above 255 returns Default
        /// instead of being truncated to its low byte.
        /// </summary>
        public static byte ToByte(ulong     Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(float     Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Rounding to even happens before the range check: 254.5 gives 254, while 255.5 rounds to
        /// 256 and returns Default. NaN and infinities also return Default.
        /// </summary>
        public static byte ToByte(double    Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(decimal   Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        public static byte ToByte(DateTime  Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Characters with a code unit above 255 overflow: 'ÿ' (255) fits, 'Ā' (256) returns
        /// Default.
        /// </summary>
        public static byte ToByte(char      Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Same integer parsing as the sbyte string overload, but negative text such as "-1" parses
        /// and then overflows into Default.
        /// </summary>
        public static byte ToByte(string    Value , byte Default=default(byte)){ try { return Convert.ToByte (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Boxed values are parsed from their text, so a boxed 200 works but a boxed 2.5 returns
        /// Default.
        /// </summary>
        public static byte ToByte(object    Value , byte Default=default(byte)){ try { return Convert.ToByte (Value.ToString()         ); }catch{ return Default; } }
        /// <summary>
        /// Parses the xXorString text as a byte.
        /// </summary>
        public static byte ToByte(xXorString Value, byte Default = default(byte)) { try { return Convert.ToByte((string)Value); } catch { return Default; } }
        /// <summary>
        /// Reads the wrapper's Value property directly without any parsing, and an exception while
        /// reading it yields Default.
        /// </summary>
        public static byte ToByte(xXorByte    Value , byte Default=default(byte)){ try { return Value.Value                  ; }catch{ return Default; } }
        #endregion
        #region short
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static short ToInt16(bool      Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(sbyte     Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(byte      Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(short     Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// short holds -32768..32767, so ushort values from 32768 up return Default: 40000 gives
        /// Default.
        /// </summary>
        public static short ToInt16(ushort    Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(int       Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(uint      Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(long      Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(ulong     Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(float     Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Doubles round half to even, then the range is checked: 0.5 gives 0, 1.5 gives 2, and
        /// 32767.5 rounds to 32768 and returns Default.
        /// </summary>
        public static short ToInt16(double    Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(decimal   Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        public static short ToInt16(DateTime  Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// 'A' gives 65. Characters above code unit 32767 overflow and return Default.
        /// </summary>
        public static short ToInt16(char      Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A null string gives 0 and "" returns Default. Both equal the default Default of 0, so
        /// pass another Default to tell them apart.
        /// </summary>
        public static short ToInt16(string    Value , short Default=default(short)){ try { return Convert.ToInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A null object returns Default, while a boxed short or int parses from its text as long
        /// as it is in range.
        /// </summary>
        public static short ToInt16(object    Value , short Default=default(short)){ try { return Convert.ToInt16 (Value.ToString()         ); }catch{ return Default; } }
        /// <summary>
        /// Casts the wrapper to string and parses it with the same rules as the string overload.
        /// </summary>
        public static short ToInt16(xXorString Value, short Default = default(short)) { try { return Convert.ToInt16((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static short ToInt16(xXorShort    Value, short Default = default(short)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region ushort
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static ushort ToUInt16(bool      Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Unsigned targets reject any negative integer: -1 returns Default and 0 gives 0.
        /// </summary>
        public static ushort ToUInt16(sbyte     Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(byte      Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(short     Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(ushort    Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Only 0..65535 succeeds: 65535 gives 65535, 65536 and -1 both return Default.
        /// </summary>
        public static ushort ToUInt16(int       Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(uint      Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(long      Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(ulong     Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(float     Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Rounding happens before the range check: 65535.4 gives 65535, and 65535.5 rounds to
        /// 65536 and returns Default.
        /// </summary>
        public static ushort ToUInt16(double    Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(decimal   Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        public static ushort ToUInt16(DateTime  Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Every char code unit fits in ushort, so this overload cannot overflow: 'Z' gives 90.
        /// </summary>
        public static ushort ToUInt16(char      Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Text is parsed as an unsigned decimal integer in the current culture: "-0" parses to 0,
        /// "-1" overflows into Default.
        /// </summary>
        public static ushort ToUInt16(string    Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses the object's text, so a null object or a boxed fractional number returns Default.
        /// </summary>
        public static ushort ToUInt16(object    Value , ushort Default=default(ushort)){ try { return Convert.ToUInt16 (Value.ToString()         ); }catch{ return Default; } }
        public static ushort ToUInt16(xXorString Value, ushort Default = default(ushort)) { try { return Convert.ToUInt16((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static ushort ToUInt16(xXorUShort   Value, ushort Default = default(ushort)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region int
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static int ToInt32(bool      Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(sbyte     Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(byte      Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(short     Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(ushort    Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(int       Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// uint values above int.MaxValue overflow into Default instead of wrapping to a negative
        /// number: 3000000000 returns Default.
        /// </summary>
        public static int ToInt32(uint      Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(long      Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Only 0..2147483647 succeeds from ulong; larger values return Default.
        /// </summary>
        public static int ToInt32(ulong     Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(float     Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Half values round to even (2.5 gives 2, 3.5 gives 4, -2.5 gives -2). NaN, infinities and
        /// out-of-range values throw OverflowException and return Default.
        /// </summary>
        public static int ToInt32(double    Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(decimal   Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        public static int ToInt32(DateTime  Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Returns the UTF-16 code unit, so 'A' gives 65 and '7' gives 55, not 7.
        /// </summary>
        public static int ToInt32(char      Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses "  -42 " as -42 and rejects "4.2", "1e3" and "". A null string gives 0 rather
        /// than Default.
        /// </summary>
        public static int ToInt32(string    Value , int Default=default(int)){ try { return Convert.ToInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Because the text is parsed, a boxed long 5 gives 5 but a boxed double 5.5 returns
        /// Default. A boxed char 'A' becomes "A" and also returns Default, unlike the char
        /// overload's 65.
        /// </summary>
        public static int ToInt32(object    Value , int Default=default(int)){ try { return Convert.ToInt32 (Value.ToString()         ); }catch{ return Default; } }
        public static int ToInt32(xXorString Value, int Default = default(int)) { try { return Convert.ToInt32((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static int ToInt32(xXorInt      Value, int Default = default(int)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region uint
        /// <summary>
        /// Unsigned targets reject a value that is negative after rounding: -0.4 rounds to 0 and
        /// succeeds, while -1 returns Default.
        /// </summary>
        public static uint ToUInt32(bool      Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Any negative sbyte returns Default; 0..127 pass through.
        /// </summary>
        public static uint ToUInt32(sbyte     Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(byte      Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(short     Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(ushort    Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Negative ints return Default and do not wrap: -1 gives Default, not 4294967295.
        /// </summary>
        public static uint ToUInt32(int       Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(uint      Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(long      Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// ulong values above 4294967295 return Default.
        /// </summary>
        public static uint ToUInt32(ulong     Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(float     Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The largest accepted double is just under 4294967295.5, since 4294967295.5 rounds to
        /// even (4294967296), overflows and returns Default.
        /// </summary>
        public static uint ToUInt32(double    Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(decimal   Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        public static uint ToUInt32(DateTime  Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Every char fits, giving its code unit.
        /// </summary>
        public static uint ToUInt32(char      Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses unsigned decimal text in the current culture; a leading "-" followed by non-zero
        /// digits overflows into Default.
        /// </summary>
        public static uint ToUInt32(string    Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses the object's text, so a boxed negative int or a fractional number returns
        /// Default.
        /// </summary>
        public static uint ToUInt32(object    Value , uint Default=default(uint)){ try { return Convert.ToUInt32 (Value.ToString()         ); }catch{ return Default; } }
        public static uint ToUInt32(xXorString Value, uint Default = default(uint)) { try { return Convert.ToUInt32((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static uint ToUInt32(xXorUInt   Value, uint Default = default(uint)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region long
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static long ToInt64(bool      Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(sbyte     Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(byte      Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(short     Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(ushort    Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A call such as ToInt64(x, 0) with two int arguments binds to the ToInt64(int high, int
        /// low) overload further down, because it matches both ints exactly, and returns x shifted
        /// into the high half: ToInt64(5, 0) is 21474836480. Pass a long Default, e.g. 0L, to reach
        /// this overload.
        /// </summary>
        public static long ToInt64(int       Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(uint      Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(long      Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// ulong values above long.MaxValue (9223372036854775807) return Default.
        /// </summary>
        public static long ToInt64(ulong     Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A float is rounded half to even before conversion, so 1.5f gives 2 and 2.5f gives 2.
        /// Values beyond the long range and NaN return Default.
        /// </summary>
        public static long ToInt64(float     Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Doubles of 9.3e18 or more exceed the long range and return Default, as do NaN and
        /// infinities.
        /// </summary>
        public static long ToInt64(double    Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        public static long ToInt64(decimal   Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Always returns Default; it does not fall back to the DateTime's tick count.
        /// </summary>
        public static long ToInt64(DateTime  Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Returns the character's code unit.
        /// </summary>
        public static long ToInt64(char      Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Integer text only: "9223372036854775807" parses, one more overflows, and "1.0" is a
        /// FormatException; both return Default.
        /// </summary>
        public static long ToInt64(string    Value , long Default=default(long)){ try { return Convert.ToInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A boxed long round-trips through its text unchanged, while a boxed double parses only
        /// when its text has no fractional part or exponent.
        /// </summary>
        public static long ToInt64(object    Value , long Default=default(long)){ try { return Convert.ToInt64 (Value.ToString()         ); }catch{ return Default; } }
        public static long ToInt64(xXorString Value, long Default = default(long)) { try { return Convert.ToInt64((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static long ToInt64(xXorLong       Value, long Default = default(long)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region ulong
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static ulong ToUInt64(bool      Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Any negative sbyte returns Default.
        /// </summary>
        public static ulong ToUInt64(sbyte     Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(byte      Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(short     Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(ushort    Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Negative ints return Default instead of wrapping to a large unsigned value.
        /// </summary>
        public static ulong ToUInt64(int       Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(uint      Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Negative longs return Default; 0..long.MaxValue pass through unchanged.
        /// </summary>
        public static ulong ToUInt64(long      Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(ulong     Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(float     Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Doubles round half to even before the range check; negative values below -0.5, NaN and
        /// values of 1.8447e19 or more return Default.
        /// </summary>
        public static ulong ToUInt64(double    Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(decimal   Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(DateTime  Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        public static ulong ToUInt64(char      Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses unsigned integer text in the current culture; "18446744073709551615" is the
        /// largest accepted value.
        /// </summary>
        public static ulong ToUInt64(string    Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses the object's text, so a boxed negative value returns Default.
        /// </summary>
        public static ulong ToUInt64(object    Value , ulong Default=default(ulong)){ try { return Convert.ToUInt64 (Value.ToString()         ); }catch{ return Default; } }
        public static ulong ToUInt64(xXorString Value, ulong Default = default(ulong)) { try { return Convert.ToUInt64((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static ulong ToUInt64(xXorULong    Value, ulong Default = default(ulong)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region float
        /// <summary>
        /// true gives 1.0f, false gives 0.0f.
        /// </summary>
        public static float ToSingle(bool      Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(sbyte     Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(byte      Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(short     Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(ushort    Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(int       Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(uint      Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Converting from long loses precision without throwing: 16777217 becomes 16777216, the
        /// nearest float.
        /// </summary>
        public static float ToSingle(long      Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(ulong     Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(float     Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Narrowing a double never throws here: 1e300 becomes positive infinity and 0.1 becomes
        /// the nearest float, so the catch is not reached.
        /// </summary>
        public static float ToSingle(double    Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        public static float ToSingle(decimal   Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Always returns Default, because System.Convert rejects DateTime for every floating-point
        /// and decimal target.
        /// </summary>
        public static float ToSingle(DateTime  Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Char to float is an invalid cast in System.Convert, so this overload, like the char
        /// overloads for double and decimal, always returns Default.
        /// </summary>
        public static float ToSingle(char      Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses in the current culture with thousands separators allowed. Under a culture whose
        /// group separator is a comma, "1,5" gives 15, while a culture using a comma as decimal
        /// separator gives 1.5. "1e3" gives 1000.
        /// </summary>
        public static float ToSingle(string    Value , float Default=default(float)){ try { return Convert.ToSingle (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The boxed value is written with the current culture and read back with it, so the result
        /// depends on both steps using the same thread culture.
        /// </summary>
        public static float ToSingle(object    Value , float Default=default(float)){ try { return Convert.ToSingle (Value.ToString()         ); }catch{ return Default; } }
        public static float ToSingle(xXorString Value, float Default = default(float)) { try { return Convert.ToSingle((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static float ToSingle(xXorFloat   Value, float Default = default(float)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region double
        /// <summary>
        /// true gives 1.0, false gives 0.0.
        /// </summary>
        public static double ToDouble(bool      Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(sbyte     Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(byte      Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(short     Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(ushort    Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(int       Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(uint      Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(long      Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// ulong values above 2^53 may lose their lowest digits: 9007199254740993 becomes
        /// 9007199254740992.
        /// </summary>
        public static double ToDouble(ulong     Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Widening keeps the float's binary value exactly, so 0.1f becomes 0.10000000149011612,
        /// not 0.1.
        /// </summary>
        public static double ToDouble(float     Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(double    Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Decimal converts to the nearest double, so 0.1m gives 0.1 but digits beyond about 15 to
        /// 17 significant ones are lost.
        /// </summary>
        public static double ToDouble(decimal   Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(DateTime  Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        public static double ToDouble(char      Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Same culture-dependent parsing as the float string overload, with exponents allowed:
        /// "2.5e-3" gives 0.0025. Text outside the double range returns Default.
        /// </summary>
        public static double ToDouble(string    Value , double Default=default(double)){ try { return Convert.ToDouble (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A null object returns Default, and the boxed value's text is parsed with the current
        /// culture.
        /// </summary>
        public static double ToDouble(object    Value , double Default=default(double)){ try { return Convert.ToDouble (Value.ToString()         ); }catch{ return Default; } }
        public static double ToDouble(xXorString Value, double Default = default(double)) { try { return Convert.ToDouble((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static double ToDouble(xXorDouble    Value, double Default = default(double)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region decimal
        /// <summary>
        /// true gives 1, false gives 0.
        /// </summary>
        public static decimal ToDecimal(bool      Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(sbyte     Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(byte      Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(short     Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(ushort    Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(int       Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(uint      Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(long      Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(ulong     Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The float is rounded to at most 7 significant digits, so 0.1f gives 0.1m. NaN,
        /// infinities and magnitudes above about 7.9e28 throw OverflowException and return Default.
        /// </summary>
        public static decimal ToDecimal(float     Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The double is rounded to at most 15 significant digits. NaN, infinities and values
        /// outside the decimal range return Default.
        /// </summary>
        public static decimal ToDecimal(double    Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(decimal   Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(DateTime  Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        public static decimal ToDecimal(char      Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Decimal parsing allows a sign, thousands separators and a decimal point but no exponent,
        /// so "1,234.5" works in a culture using those separators while "1e3" returns Default.
        /// </summary>
        public static decimal ToDecimal(string    Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A boxed double 1e30 becomes "1E+30", which the exponent-free decimal parse rejects, so
        /// the result is Default.
        /// </summary>
        public static decimal ToDecimal(object    Value , decimal Default=default(decimal)){ try { return Convert.ToDecimal (Value.ToString()         ); }catch{ return Default; } }
        public static decimal ToDecimal(xXorString Value, decimal Default = default(decimal)) { try { return Convert.ToDecimal((string)Value); } catch { return Default; } }
        /// <summary>
        /// Returns the wrapper's Value property without parsing.
        /// </summary>
        public static decimal ToDecimal(xXorDecimal Value, decimal Default = default(decimal)) { try { return Value.Value                  ; } catch { return Default; } }
        #endregion
        #region DateTime
        /// <summary>
        /// System.Convert has no conversion from bool or any numeric type to DateTime, so this
        /// overload and every numeric overload through decimal always return Default.
        /// </summary>
        public static DateTime ToDateTime(bool      Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(sbyte     Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(byte      Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(short     Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(ushort    Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(int       Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(uint      Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(long      Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(ulong     Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(float     Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(double    Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        public static DateTime ToDateTime(decimal   Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The only source type that converts directly; it returns its input unchanged.
        /// </summary>
        public static DateTime ToDateTime(DateTime  Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Char to DateTime is an invalid cast, so this always returns Default.
        /// </summary>
        public static DateTime ToDateTime(char      Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Parses date text with the current culture's formats, so "03/04/2020" may be March or
        /// April depending on the thread culture. A null string gives DateTime.MinValue, which is
        /// also the default Default.
        /// </summary>
        public static DateTime ToDateTime(string    Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A boxed DateTime is written with the current culture's general pattern and parsed back,
        /// so fractional seconds are dropped: 12:00:00.750 comes back as 12:00:00.
        /// </summary>
        public static DateTime ToDateTime(object    Value , DateTime Default=default(DateTime)){ try { return Convert.ToDateTime (Value.ToString()         ); }catch{ return Default; } }
        /// <summary>
        /// Casts the wrapper to string and parses it as a date with the current culture.
        /// </summary>
        public static DateTime ToDateTime(xXorString Value, DateTime Default = default(DateTime)) { try { return Convert.ToDateTime((string)Value); } catch { return Default; } }
        #endregion
        #region char
        /// <summary>
        /// Bool is an invalid source for char in System.Convert, so this always returns Default.
        /// </summary>
        public static char ToChar(bool      Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Negative values overflow: -1 returns Default, 65 gives 'A'.
        /// </summary>
        public static char ToChar(sbyte     Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(byte      Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(short     Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(ushort    Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Ints in 0..65535 map to that code unit: 65 gives 'A', 70000 and -1 return Default.
        /// </summary>
        public static char ToChar(int       Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(uint      Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(long      Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(ulong     Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Float, double, decimal and DateTime sources are invalid casts to char, so this overload
        /// and the next three always return Default.
        /// </summary>
        public static char ToChar(float     Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(double    Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(decimal   Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        public static char ToChar(DateTime  Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Returns the character unchanged.
        /// </summary>
        public static char ToChar(char      Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The string must be exactly one character long: "A" gives 'A', while "AB", "" and null
        /// return Default.
        /// </summary>
        public static char ToChar(string    Value , char Default=default(char)){ try { return Convert.ToChar (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// The object's text must be one character, so a boxed 'x' or a boxed 7 works, but a boxed
        /// 65 becomes "65" and returns Default instead of 'A'.
        /// </summary>
        public static char ToChar(object    Value , char Default=default(char)){ try { return Convert.ToChar (Value.ToString()         ); }catch{ return Default; } }
        /// <summary>
        /// Casts the wrapper to string, which must then be exactly one character long.
        /// </summary>
        public static char ToChar(xXorString Value, char Default = default(char)) { try { return Convert.ToChar((string)Value); } catch { return Default; } }
        #endregion
        #region string
        /// <summary>
        /// Gives "True" or "False", capitalised as in Boolean.ToString.
        /// </summary>
        public static string ToString(bool      Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(sbyte     Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(byte      Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(short     Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(ushort    Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(int       Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(uint      Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(long      Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(ulong     Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Floating-point and decimal text uses the current culture's decimal separator, so 1.5 may
        /// become "1,5" and other code must parse it with the same culture.
        /// </summary>
        public static string ToString(float     Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(double    Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(decimal   Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Uses the current culture's general date and time pattern, which leaves out fractional
        /// seconds.
        /// </summary>
        public static string ToString(DateTime  Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        public static string ToString(char      Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// Returns the same string, and null stays null.
        /// </summary>
        public static string ToString(string    Value , string Default=null){ try { return Convert.ToString (Value                    ); }catch{ return Default; } }
        /// <summary>
        /// A null object throws on ToString, so the result is Default, which is null unless the
        /// caller passes another value.
        /// </summary>
        public static string ToString(object    Value , string Default=null){ try { return Convert.ToString (Value.ToString()         ); }catch{ return Default; } }

        /// <summary>
        /// Uses the wrapper's own ToString and not its Value property; the xXor overloads down to
        /// xXorDecimal behave the same way.
        /// </summary>
        public static string ToString(xXorString   Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorSByte    Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorByte     Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorShort    Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorUShort   Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorInt      Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorUInt     Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorLong     Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorULong    Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorFloat    Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorDouble   Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        public static string ToString(xXorDecimal  Value , string Default=null)     { try { return Value.ToString()    ; }catch{ return Default; } }
        /// <summary>
        /// An empty array gives "", and a null array throws ArgumentNullException, which returns
        /// Default. Every 3 input bytes become 4 output characters, so { 1, 2, 3 } gives "AQID".
        /// </summary>
        public static string ToBase64(byte[] Value , string Default=null)           { try { return Convert.ToBase64String(Value) ; }catch{ return Default; } }
        /// <summary>
        /// Whitespace in the input is skipped, and a length or character that is not valid Base64
        /// throws FormatException, which returns Default (null unless given): "AQID" gives { 1, 2,
        /// 3 }, while "AQI" returns Default.
        /// </summary>
        public static byte[] FromBase64(string Value , byte[] Default=null)         { try { return Convert.FromBase64String(Value) ; }catch{ return Default; } }
        #endregion

        /// <summary>
        /// The cast of low to uint stops sign extension, so low fills only the bottom 32 bits. high
        /// = 1, low = 2 gives 4294967298. high = 0, low = -1 gives 4294967295 instead of -1. This
        /// overload has no Default and no try because it cannot throw.
        /// </summary>
        public static long ToInt64(int high, int low){ return ((Int64)high << 32) | (UInt32)low; }
        /// <summary>
        /// Reverses the packing above. The mask keeps the low 32 bits and the cast to int
        /// reinterprets them, so 4294967295 yields low = -1 and high = 0. The right shift is
        /// arithmetic, so -1 yields high = -1 and low = -1, which packs back to -1.
        /// </summary>
        public static void ToInt32(Int64 value, out int high, out int low) { low = (int)(value & 0xffffffff); high = (int)(value >> 32); }

        /// <summary>
        /// Converts a runtime-typed value to TargetType by checks in a fixed order. It returns the
        /// original Value when it cannot convert, so callers must check the result's type rather
        /// than expect an exception.
        /// </summary>
        public static object ChangeType(object Value, Type TargetType)
        {
            // A null Value is returned as null and a null TargetType leaves Value unchanged, so
            // the later steps can call Value.ToString and compare types without null checks.
            if(Value==null || TargetType==null) return Value;
            try {
                var tValue =  Value.GetType();
                // Exact type matches come back as the same object with no conversion or copying of
                // text.
                if( TargetType == tValue          ) return Value;
                // Handled before the IsClass test so that strings are produced directly and never
                // reach xObject.CreateInstance1.
                if( TargetType == typeof(string)  ) return Value.ToString();
                // Enums are built from the integer text of Value: "3" or a boxed 3 gives the
                // member with value 3. Text that is not an integer, such as a member name "Red" or
                // "2.7", falls back to 0 through the Default of ToInt32.
                if( TargetType.IsEnum             ) return Enum.ToObject(TargetType,ToInt32(Value.ToString(),0));
                // Bool needs its own path because the plain string-to-bool conversion rejects
                // numeric text.
                if( TargetType == typeof(bool)) {
                    bool o = false;
                    // Accepts "true" or "false" in any letter case, with surrounding whitespace,
                    // before trying numbers.
                    if(Boolean.TryParse(Value.ToString(),out o)) return o;
                    // Numeric text is parsed as an int and non-zero means true: "1" and "-5" give
                    // true, "0" gives false. Text that is not an integer, such as "yes" or "2.5",
                    // becomes 0 and so gives false rather than returning Value.
                    return ToBoolean(ToInt32(Value.ToString()),false);
                }
                // Any other reference type, arrays included, is handed with Value to
                // xObject.CreateInstance1 and its result returned. An exception thrown there
                // returns the original Value.
                if( TargetType.IsClass            ) return xObject.CreateInstance1(TargetType, Value);
                // Other value types go through their text with the current culture: a boxed 3.0
                // becomes "3" and converts to int 3. A boxed 3.7 with target int fails to parse,
                // and a Nullable target fails because Convert.ChangeType does not support it, so
                // both return the original Value.
                return Convert.ChangeType(Value.ToString(), TargetType);
            } catch {
                // Failure hands back the input unchanged, so the caller can detect it only by
                // comparing the result's type with TargetType.
                return Value;
            }
        }

        /// <summary>
        /// Compares two runtime-typed values loosely by their text when their types differ, so 5
        /// equals "5", 1 equals 1.0, and 'a' equals "A".
        /// </summary>
        public static bool EqualValue(object v1, object v2)
        {
            // Null on either side gives false, including when both are null.
            if (v1 == null || v2 == null) return false;
            Type tv1 = v1.GetType();
            Type tv2 = v2.GetType();
            // Values of the same type use their own Equals, so the case-insensitive text
            // comparison below does not apply: "a" and "A" are unequal here, yet 'a' against "A"
            // is equal.
            if (tv1 == tv2) return v1.Equals(v2);

            // A boxed enum is unboxed as int so that it compares by number rather than by member
            // name, which assumes an int-based enum. Color.Red with value 1 then matches 1, 1L or
            // "1", and two different enum types with the same number also match.
            if (tv1.IsEnum) v1 = (int)v1;
            if (tv2.IsEnum) v2 = (int)v2;

            // Both sides are compared as text from their own ToString, using the current culture
            // for numbers and dates.
            var sv1 = v1.ToString();
            var sv2 = v2.ToString();
            // The comparison is ordinal and ignores case, so true matches "TRUE" and 10 matches
            // "10", but 1.50 as a double ("1.5") does not match "1.50".
            return sv1.Equals(sv2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
