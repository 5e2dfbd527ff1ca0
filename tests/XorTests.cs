/*
 * Checks the XOR-masked value types and the typed data cells built on them. Tampering with one
 * stored copy must be detected on the next read, and the numeric wrappers must compare with null
 * and step like value types. Each xData cell must give back the value it was created with,
 * converting from another type when asked.
 */
using System;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class XorTests
    {
        [Fact]
        public void MaskedValues_TamperIsCaught()
        {
            // Two copies: a change to one of them is caught on the next read.
            var b = new xXorByte(200);
            Assert.Equal(200, b.Value);
            // Flipping one bit in the first copy makes the copies disagree, so Value throws an
            // Exception with the message Error : XOR.
            b._Value1 ^= 1;
            Assert.Equal("Error : XOR", Assert.Throws<Exception>(() => b.Value).Message);
            var s = new xXorString("gold");
            // The stored copy is masked, not the plain text.
            Assert.NotEqual("gold", s._Value1);
            // Writing a correctly masked but different text into the second copy still fails the
            // comparison.
            s._Value2 = xXorString.XOR2("g0ld");
            Assert.Throws<Exception>(() => s.Value);
        }

        [Fact]
        public void MaskedNumbers_NullChecksAndSteps()
        {
            // Implicit conversions from the plain literals build each wrapper.
            xXorByte b = 5; xXorShort s = 5; xXorUShort us = 5; xXorUInt ui = 5u; xXorULong ul = 5ul;
            // == and != against null are overloaded for these classes, and a variable that really
            // is null still compares equal.
            Assert.True(b != null && s != null && us != null && ui != null && ul != null);
            Assert.False(b == null || s == null || us == null || ui == null || ul == null);
            xXorShort none = null;
            Assert.True(none == null);
            // x++ and x-- yield the old value and leave other references to it alone.
            var b0 = b; var s0 = s; var us0 = us; var ui0 = ui; var ul0 = ul;
            Assert.Equal("5 5 5 5 5", $"{b++} {s++} {us++} {ui--} {ul--}");
            // The byte, short and ushort wrappers were incremented, while the uint and ulong
            // wrappers were decremented.
            Assert.Equal("6 6 6 4 4", $"{b} {s} {us} {ui} {ul}");
            Assert.Equal("5 5 5 5 5", $"{b0} {s0} {us0} {ui0} {ul0}");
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
                // Each cell type is paired with a value of its own type, and the factory must
                // return exactly that cell type.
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
            // An int of 300 lies outside the byte range and reads back as 0.
            Assert.Equal((byte)0, (byte)xDataObject.CreateDataObject(typeof(xDataByte), 300, true));
            // GetDBLength on an int cell holding 11 returns the text 11.
            Assert.Equal("11", xDataObject.CreateDataObject(typeof(xDataInt), 11, true).GetDBLength());

            // The plain cell keeps any value: masked numbers, unmasked others.
            var plain = xDataObject.CreateDataObject(typeof(xDataObject), 5L, true);
            Assert.NotEqual(5L, plain.RealValue);
            Assert.Equal(5L, plain.Value);
            Assert.Equal("x", xDataObject.CreateDataObject(typeof(xDataObject), "x", true).RealValue);
        }
    }
}
