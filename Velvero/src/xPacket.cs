/*
 * Writes and reads a packet's order code on an xBitStream, passing MAX_ORDER as the bound.
 */
using UnityEngine;

namespace Velvero
{
public class xPacket
{
    public enum eOrder : byte
    {
        UNKNOWN = 0,        // 0
        ACCEPT,             // 1
        PING,               // 2    A -> B
        ECHO,               // 3    B -> A
        SCRIPT,             // 4
        /// <summary>
        /// Keep this last: it is the bound passed when orders are written and read.
        /// </summary>
        MAX_ORDER,          // 5
    }

    public static void WriteOrder(xBitStream Stream, eOrder Order)
    {
        Stream.WriteByte((byte)Order, (byte)eOrder.MAX_ORDER);
    }

    public static eOrder ReadOrder(xBitStream Stream)
    {
        return (eOrder)Stream.ReadByte((byte)eOrder.MAX_ORDER);
    }
}

}
