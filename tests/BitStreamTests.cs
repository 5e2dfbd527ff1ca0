using System;
using System.IO;
using Velvero;
using Xunit;

namespace Velvero.Tests
{
    public class BitStreamTests
    {
        // What a sender writes reaches a receiver through ToByteArray, WriteBytes and Reset, as
        // xNetworkConnection carries a packet.
        static xBitStream Carry(xBitStream Sent)
        {
            byte[] Bytes = Sent.ToByteArray();
            xBitStream Received = new xBitStream();
            Received.WriteBytes(Bytes, 0, Bytes.Length);
            Received.Reset();
            return Received;
        }

        [Fact]
        public void PacksRangedBytesStringsAndEveryCellType()
        {
            xDataObject[] Cells =
            {
                new xDataBool(true, false), new xDataSByte(-5, false), new xDataByte(200, false),
                new xDataShort(-30000, false), new xDataUShort(60000, false), new xDataInt(-123456789, false),
                new xDataUInt(4000000000, false), new xDataLong(-1234567890123L, false), new xDataULong(ulong.MaxValue, false),
                new xDataFloat(-1.25f, false), new xDataDouble(Math.PI, false), new xDataDecimal(-79.015m, false),
                new xDataDateTime(new DateTime(2024, 2, 29, 13, 14, 15, 16, DateTimeKind.Utc), false), new xDataString("Ünïcode 한글", false),
            };

            xBitStream Sent = new xBitStream();
            xPacket.WriteOrder(Sent, xPacket.eOrder.SCRIPT);
            Assert.Equal(3, Sent.Length);   // MAX_ORDER 5 is exclusive: orders 0..4 take 3 bits
            Sent.WriteString("Quest.Start");
            Sent.WriteString(null);
            foreach (xDataObject Cell in Cells)
                Sent.WriteObject(Cell.Value);
            Assert.Throws<ArgumentOutOfRangeException>(() => Sent.WriteByte(5, 5));

            xBitStream Received = Carry(Sent);
            Assert.Equal(xPacket.eOrder.SCRIPT, xPacket.ReadOrder(Received));
            Assert.Equal("Quest.Start", Received.ReadString());
            Assert.Equal("", Received.ReadString());
            foreach (xDataObject Cell in Cells)
            {
                object Value = Received.ReadObject(Cell.GetType());
                Assert.IsType(Cell.Value.GetType(), Value);
                Assert.Equal(Cell.Value, Value);
            }
            // Only the zero padding of the last byte is left, and reading beyond it throws.
            Assert.True(Received.ReadAfter().Length < 8);
            Assert.Throws<EndOfStreamException>(() => Received.ReadByte());
        }
    }
}
