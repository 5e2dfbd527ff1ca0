/*
 * Sends a policy-file request over TCP and reports whether the reply contains a
 * cross-domain-policy element.
 */
using UnityEngine;
using System;
using System.IO;

using System.Net.Sockets;
using System.Text;

namespace Velvero
{
public class xPolicyConnection : xNetwork
{
    public Socket Socket;
    public byte[] RecvBuffer;

    public xPolicyConnection(Socket Socket)
    {
        this.Socket = Socket;
        RecvBuffer = new byte[MAX_RECV_SOCKET_BUFFER];
    }

    public static bool Request(string Address, UInt16 Port)
    {
        using (TcpClient Client = new TcpClient())
        {
            Client.Connect(Address, Port);
            using (NetworkStream Stream = Client.GetStream())
            {
                StreamWriter Writer = new StreamWriter(Stream);
                Writer.Write("<policy-file-request/>\r\n");
                Writer.Flush();

                // Read waits at most 10000 ms and then throws an IOException. One Read call
                // returns whatever has arrived, up to 8192 bytes.
                Stream.ReadTimeout = 10000;
                byte[] response = new byte[MAX_RECV_SOCKET_BUFFER];
                Stream.Read(response, 0, response.Length);
                Stream.Close();

                Client.Close();
                // Unfilled buffer bytes decode as NUL characters, which do not affect the Contains
                // check.
                return Encoding.UTF8.GetString(response).Contains("<cross-domain-policy>");
            }
        }
    }
}
}
