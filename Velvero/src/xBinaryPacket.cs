/*
 * Pairs a byte buffer with a separate Size; the constructor stores both as given.
 */
namespace Velvero
{
    public class xBinaryPacket
    {
        public byte[] Data;
        public int    Size;

        public xBinaryPacket(byte[] Data, int Size)
        {
            this.Data = Data;
            this.Size = Size;
        }
    }
}
