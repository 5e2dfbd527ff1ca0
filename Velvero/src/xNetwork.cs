/*
 * Base for network endpoints that holds per-instance cipher IV and key bytes, applies shared
 * socket options and prefixes log lines with a time, a short name and an ID. A static IV and key
 * act as defaults that each constructor copies into the instance. SetSocketOption picks the send
 * frequency from the socket's protocol and its server or client role.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Text;

namespace Velvero
{
public class xNetwork : xEntity
{
    /// <summary>
    /// Applied as both the kernel send and receive buffer sizes in SetSocketOption.
    /// </summary>
    public const ushort MAX_SEND_SOCKET_BUFFER = 8192;
    public const ushort MAX_RECV_SOCKET_BUFFER = 8192;

    /// <summary>
    /// Servers get the smaller interval, 0.02 against 0.05 for clients.
    /// </summary>
    public const double SERVER_SEND_FREQ = 0.02;
    public const double CLIENT_SEND_FREQ = 0.05;


    public const ushort MAX_PORT = 65535;


    public string ShortName { get; protected set; }
    public double SendFreq { get; protected set; }

    /// <summary>
    /// These are per-instance copies; the static fields below are the defaults given to each new
    /// instance.
    /// </summary>
    protected string DataIVHex = "0123456789ABCDEF";
    protected string DataKeyHex = "0123456789ABCDEF0123456789ABCDEF";

    public byte[] DataIV { get; set; }
    public byte[] DataKey { get; set; }


    protected static UInt64 sSendBytes = 0;
    protected static UInt64 sRecvBytes = 0;

    private static string sDataIVHex = "0123456789ABCDEF";
    private static string sDataKeyHex = "0123456789ABCDEF0123456789ABCDEF";
    private static byte[] sDataIV = new byte[16];
    private static byte[] sDataKey = new byte[32];

    /// <summary>
    /// Only instances built after this call pick up the new values; existing instances keep the
    /// bytes they copied in their constructors.
    /// </summary>
    public static void SetCryptogram(string DataIVHex, string DataKeyHex)
    {
        sDataIVHex = DataIVHex;
        sDataKeyHex = DataKeyHex;
        // The bytes are the string's characters encoded with Encoding.Default, so ASCII text gives
        // one byte per character.
        sDataIV = System.Text.Encoding.Default.GetBytes(DataIVHex);
        sDataKey = System.Text.Encoding.Default.GetBytes(DataKeyHex);
    }

    public void SetDataCryptogram(string DataIVHex, string DataKeyHex)
    {
        this.DataIVHex = DataIVHex;
        this.DataKeyHex = DataKeyHex;
        DataIV = System.Text.Encoding.Default.GetBytes(DataIVHex);
        DataKey = System.Text.Encoding.Default.GetBytes(DataKeyHex);
    }

    public void SetDataCryptogramKey(string DataKeyHex)
    {
        this.DataKeyHex = DataKeyHex;
        DataKey = System.Text.Encoding.Default.GetBytes(DataKeyHex);
    }


    public xNetwork()
    {
        // Defaults to the full type name, which then appears in every log line.
        ShortName = this.GetType().ToString();

        SetDataCryptogram(sDataIVHex, sDataKeyHex);
    }

    public xNetwork(string Name, string ShortName) :
        base(Name)
    {
        this.ShortName = ShortName;

        SetDataCryptogram(sDataIVHex, sDataKeyHex);
    }

    protected void SetSocketOption(Socket Socket, bool Server, bool Blocking)
    {
        Socket.SendBufferSize = MAX_SEND_SOCKET_BUFFER;
        Socket.ReceiveBufferSize = MAX_RECV_SOCKET_BUFFER;
        Socket.Blocking = Blocking;
        // ReuseAddress lets a socket bind to an address that is still held by a recently closed
        // socket.
        Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

        // TCP사용 시 SendFreq 설정
        if (Socket.ProtocolType == ProtocolType.Tcp)
        {
            // DisConnect시 Port해제 현상 개선
            Socket.NoDelay = true;
            if (Server)
            {
                // Lingering with a 3-second limit makes Close wait up to 3 seconds to send queued
                // data; servers and clients use the same setting.
                Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 3));
                SendFreq = SERVER_SEND_FREQ;
            }
            else
            {
                Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 3));
                SendFreq = CLIENT_SEND_FREQ;
            }
        }
        else if (Socket.ProtocolType == ProtocolType.Udp)
        {
            // For UDP only the send frequency is set. Sockets using other protocols keep the
            // previous SendFreq.
            if (Server)
                SendFreq = SERVER_SEND_FREQ;
            else
                SendFreq = CLIENT_SEND_FREQ;
        }
    }

    protected override void Log(params object[] Values)
    {
        // Formats as time|ShortName|ID> values; Warning and Error below also add a caller position
        // from xDebug.CallFunctionPos.
        xDebug.Log(xDebug.eLogLevel.Release, string.Format("{0}|{1}|{2}> {3}", xTime.GmtNowToString(), ShortName, ID, xObject.ValueToString(Values)));
    }

    protected override void Print(params object[] Values)
    {
        xConsole.WriteColor(string.Format("{0}|{1}|{2} > {3}", xTime.GmtNowToString(), ShortName, ID, xObject.ValueToString(Values)), ConsoleColor.White, ConsoleColor.Black);
    }

    protected override void Warning(params object[] Values)
    {
        xConsole.WriteColor(string.Format("{0}|{1}|{2}|{3} > {4}", xTime.GmtNowToString(), ShortName, ID, xDebug.CallFunctionPos(2, false), xObject.ValueToString(Values)), ConsoleColor.DarkYellow, ConsoleColor.Black);
    }

    protected override void Error(params object[] Values)
    {
        xConsole.WriteColor(string.Format("{0}|{1}|{2}|{3} > {4}", xTime.GmtNowToString(), ShortName, ID, xDebug.CallFunctionPos(2, false), xObject.ValueToString(Values)), ConsoleColor.Red, ConsoleColor.Black);
    }
}
}
