// Stand-in for the game's packet server (not in the repo), the peer of xNetworkConnector.
// It is built on the project's own server half of xNetworkConnection (Server = true,
// Connect(Socket, EndPoint, ...), OnUpdate(now, true)) and listens on 127.0.0.1, TCP and UDP on
// one port. Each peer gets ACCEPT; PING is answered with PING (ResponsePing); ECHO is answered
// with the text it carried; SCRIPT is answered, encrypted, with the script name and the bits that
// followed it. Every answer is computed from the packet it answers.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Velvero;

namespace VelveroStubs
{
    public sealed class GameServer : IDisposable
    {
        public int Port { get; }

        readonly string CryptogramIV, CryptogramKey;
        readonly TcpListener Listener;
        readonly Socket Udp;
        readonly Dictionary<string, xNetworkConnection> UdpPeers = new Dictionary<string, xNetworkConnection>();
        readonly List<xNetworkConnection> Peers = new List<xNetworkConnection>();
        readonly Thread Loop;
        volatile bool Stopping;

        /// <summary>Listens on 127.0.0.1:Port (0 picks a free TCP port, and UDP takes the same number).</summary>
        public GameServer(int Port, string CryptogramIV, string CryptogramKey)
        {
            this.CryptogramIV = CryptogramIV;
            this.CryptogramKey = CryptogramKey;
            Listener = new TcpListener(IPAddress.Loopback, Port);
            Listener.Start();
            this.Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            Udp.Bind(new IPEndPoint(IPAddress.Loopback, this.Port));
            Loop = new Thread(Run) { IsBackground = true, Name = "GameServer" };
            Loop.Start();
        }

        void Run()
        {
            // Dispose closes the sockets once this loop has ended; after a timed-out join they
            // may close under it, which ends it (a stopped listener throws InvalidOperationException).
            try { Serve(); }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) when (Stopping) { }
        }

        void Serve()
        {
            while (!Stopping)
            {
                while (Listener.Pending())
                {
                    Socket Client = Listener.AcceptSocket();
                    Add(Client, Client.RemoteEndPoint);
                }
                while (Udp.Available > 0)
                {
                    byte[] Buffer = new byte[8192];
                    EndPoint From = new IPEndPoint(IPAddress.Any, 0);
                    int Bytes;
                    try { Bytes = Udp.ReceiveFrom(Buffer, ref From); }
                    catch (SocketException) { continue; }
                    if (!UdpPeers.TryGetValue(From.ToString(), out xNetworkConnection Peer))
                        UdpPeers[From.ToString()] = Peer = Add(Udp, From);
                    if (Peer != null) Peer.EnqueueRecvPacket(Buffer, Bytes);
                }
                // OnUpdate drains each peer's receive queue into OnRecv and flushes the answers.
                foreach (xNetworkConnection Peer in Peers.ToArray())
                {
                    bool Alive;
                    try { Alive = Peer.OnUpdate(xTime.Now(), true); }
                    catch (Exception) { Alive = false; }
                    if (!Alive) Drop(Peer);
                }
                Thread.Sleep(1);
            }
        }

        xNetworkConnection Add(Socket Socket, EndPoint RemoteEP)
        {
            xNetworkConnection Peer = new xNetworkConnection(this, true, true, OnRecv, CryptogramIV, CryptogramKey);
            // Its finalizer calls Close, which casts Parent to xNetworkConnector; the server closes
            // its sockets itself (Drop, Dispose).
            GC.SuppressFinalize(Peer);
            // Queues ACCEPT, which the next OnUpdate sends.
            if (!Peer.Connect(Socket, RemoteEP, CryptogramIV, CryptogramKey)) return null;
            Peers.Add(Peer);
            return Peer;
        }

        void Drop(xNetworkConnection Peer)
        {
            Peers.Remove(Peer);
            if (Peer.Socket != null && Peer.Socket.ProtocolType == ProtocolType.Tcp) Peer.Socket.Close();
            else foreach (var Pair in new List<KeyValuePair<string, xNetworkConnection>>(UdpPeers))
                if (Pair.Value == Peer) UdpPeers.Remove(Pair.Key);
        }

        static void OnRecv(xNetworkConnection Connection, xBitStream Stream)
        {
            xPacket.eOrder Order = xPacket.ReadOrder(Stream);
            if (Order == xPacket.eOrder.PING)
            {
                Connection.ResponsePing();
            }
            else if (Order == xPacket.eOrder.ECHO)
            {
                Connection.SendEcho(Stream.ReadString());
            }
            else if (Order == xPacket.eOrder.SCRIPT)
            {
                string ScriptName = Stream.ReadString();
                bool[] Data = Stream.ReadAfter();
                xBitStream Answer = new xBitStream();
                xPacket.WriteOrder(Answer, xPacket.eOrder.SCRIPT);
                Answer.WriteString(ScriptName);
                Answer.WriteBools(Data);
                Connection.Send(Answer, true);
            }
        }

        public void Dispose()
        {
            Stopping = true;
            Loop.Join(5000);
            foreach (xNetworkConnection Peer in Peers.ToArray()) Drop(Peer);
            Listener.Stop();
            Udp.Close();
        }
    }
}
