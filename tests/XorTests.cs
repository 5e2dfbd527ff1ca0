using System;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class XorTests
    {
        [Fact]
        public void MaskedValues_SetRead_MaskIsSelfInverse_TamperCaught()
        {
            var i = new xXorInt(-123456);
            Assert.Equal(-123456, i.Value);
            int plainInt = i;
            Assert.Equal(-123456, plainInt);
            i.Value = 7;
            Assert.Equal("7", i.ToString());
            Assert.Equal(42, new xXorInt("42").Value);
            Assert.NotEqual(5, xXorInt.XOR1(5));

            var l = new xXorLong(long.MinValue + 3);
            Assert.Equal(long.MinValue + 3, l.Value);
            Assert.Equal(9000000000L, new xXorLong(xConvert.ToString(new xXorLong(9000000000L))).Value);

            var f = new xXorFloat(1.25f);
            float plainFloat = f;
            Assert.Equal(1.25f, plainFloat);
            Assert.Equal(-0.5f, new xXorFloat("-0.5").Value);
            Assert.Equal(float.NaN, new xXorFloat(float.NaN).Value);

            var sb = new xXorSByte("-100");
            Assert.Equal((sbyte)-100, sb.Value);
            sb.Value = 127;
            Assert.Equal("127", sb.ToString());
            var d = new xXorDouble("2.5");
            Assert.Equal(2.5, d.Value);
            d.Value = -1e300;
            Assert.Equal(-1e300, d.Value);
            var m = new xXorDecimal("1.0");
            Assert.Equal("1.0", m.ToString());
            m.Value = -79228162514264337593543950335m;
            Assert.Equal(-79228162514264337593543950335m, m.Value);

            // Every mask is its own inverse bit for bit, including float and double patterns whose
            // masked form is a NaN, and decimals keep their scale.
            var rnd = new Random(1);
            var buf = new byte[8];
            for (int n = 0; n < 2000; n++)
            {
                rnd.NextBytes(buf);
                int bits = BitConverter.ToInt32(buf, 0);
                float fv = BitConverter.ToSingle(buf, 0);
                long lbits = BitConverter.ToInt64(buf, 0);
                double dv = BitConverter.Int64BitsToDouble(lbits);
                Assert.Equal(bits, xXorInt.XOR1(xXorInt.XOR1(bits)));
                Assert.Equal(lbits, xXorLong.XOR1(xXorLong.XOR1(lbits)));
                Assert.Equal(bits, BitConverter.ToInt32(BitConverter.GetBytes(xXorFloat.XOR1(xXorFloat.XOR1(fv))), 0));
                Assert.Equal(lbits, BitConverter.DoubleToInt64Bits(xXorDouble.XOR(xXorDouble.XOR(dv))));
                Assert.Equal((sbyte)buf[0], xXorSByte.XOR(xXorSByte.XOR((sbyte)buf[0])));
                var dec = new decimal(bits, (int)(lbits >> 32), n, n % 2 == 0, (byte)(n % 29));
                Assert.Equal(decimal.GetBits(dec), decimal.GetBits(xXorDecimal.XOR(xXorDecimal.XOR(dec))));
            }

            // Two copies: a change to one of them is caught on the next read.
            var b = new xXorByte(200);
            Assert.Equal(200, b.Value);
            b._Value1 ^= 1;
            Assert.Equal("Error : XOR", Assert.Throws<Exception>(() => b.Value).Message);
            var s = new xXorString("gold");
            Assert.NotEqual("gold", s._Value1);
            s._Value2 = xXorString.XOR2("g0ld");
            Assert.Throws<Exception>(() => s.Value);
        }

        [Fact]
        public void TypedDataCells_GiveBackTheirValue()
        {
            var now = new DateTime(2026, 12, 14, 6, 0, 0);
            var cases = new (Type Type, object Value)[]
            {
                (typeof(xDataBool), true), (typeof(xDataSByte), (sbyte)-5), (typeof(xDataByte), (byte)250),
                (typeof(xDataShort), (short)-30000), (typeof(xDataUShort), (ushort)60000),
                (typeof(xDataInt), -123456), (typeof(xDataUInt), 4000000000u), (typeof(xDataLong), -9000000000L),
                (typeof(xDataULong), 18000000000000000000ul), (typeof(xDataFloat), 1.5f), (typeof(xDataDouble), -2.25),
                (typeof(xDataDecimal), 12.50m), (typeof(xDataDateTime), now), (typeof(xDataString), "text"),
            };
            // The base Value unmasks through xXorObject (the typed Value, through the casts below).
            foreach (var (type, value) in cases)
            {
                var cell = xDataObject.CreateDataObject(type, value, false);
                Assert.IsType(type, cell);
                Assert.Equal(value, cell.Value);
            }

            // A value of another type is converted; the implicit casts read back the plain value.
            Assert.Equal(77, (int)xDataObject.CreateDataObject(typeof(xDataInt), "77", true));
            Assert.Equal(300L, (long)xDataObject.CreateDataObject(typeof(xDataLong), 300, true));
            Assert.Equal(0.5f, (float)xDataObject.CreateDataObject(typeof(xDataFloat), 0.5, true));
            Assert.Equal(-1.5, (double)xDataObject.CreateDataObject(typeof(xDataDouble), -1.5f, true));
            Assert.Equal(3.25m, (decimal)xDataObject.CreateDataObject(typeof(xDataDecimal), 3.25, true));
            Assert.Equal((sbyte)-3, (sbyte)xDataObject.CreateDataObject(typeof(xDataSByte), "-3", true));
            Assert.Equal((byte)0, (byte)xDataObject.CreateDataObject(typeof(xDataByte), 300, true));
            Assert.Equal("11", xDataObject.CreateDataObject(typeof(xDataInt), 11, true).GetDBLength());

            // The plain cell keeps any value: masked numbers, unmasked others.
            var plain = xDataObject.CreateDataObject(typeof(xDataObject), 5L, true);
            Assert.NotEqual(5L, plain.RealValue);
            Assert.Equal(5L, plain.Value);
            Assert.Equal("x", xDataObject.CreateDataObject(typeof(xDataObject), "x", true).RealValue);
        }
    }
}
