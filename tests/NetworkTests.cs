/*
 * Tests the packet client xNetworkConnector against a local GameServer over TCP and UDP. Further
 * tests cover UDP timeout and ordering against a bare socket, xNetworkManager retries over HTTP,
 * enum round trips in network objects, and session expiry. Connectors are spawned with the same IV
 * and key as the server. EngineHost.RunUntil then steps frames until a condition holds, and most
 * checks read log lines through Logged. Loop tests reset EngineHost at each pass and, in finally,
 * quit it and dispose that pass's server.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Velvero;
using VelveroStubs;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// The same IV and key go to GameServer and to each connector, so both sides share the
        /// cryptogram settings.
        /// </summary>
        const string IV = "1234567890abcdef";
        const string Key = "1234567890abcdef1234567890abcdef";

        // xDebug appends the call trace after the first line of a log.
        static bool Logged(string Ending) => EngineHost.Logs.Any(l => l.Split('\n')[0].TrimEnd().EndsWith(Ending));

        static xNetworkConnector AddConnector(string Protocol, int Port) => AddConnector<xNetworkConnector>(Protocol, Port);
        static T AddConnector<T>(string Protocol, int Port) where T : xNetworkConnector => Spawn<T>("Network", Net =>
        {
            Net.ProtocolType = Protocol;
            Net.ServerAddress = "127.0.0.1";
            Net.ServerPort = Port;
            Net.CryptogramIV = IV;
            Net.CryptogramKey = Key;
        });

        [Fact]
        public void PacketClientConnectsPingsEchoesAndRunsScriptsOverTcpAndUdp()
        {
            foreach (string Protocol in new[] { "TCP", "UDP" })
            {
                EngineHost.Reset();
                // The server is created with port 0, and the port it ends up on is read back from
                // Server.Port.
                GameServer Server = new GameServer(0, IV, Key);
                try
                {
                    xNetworkConnector Net = AddConnector(Protocol, Server.Port);
                    // A ping period of 0.1 s makes a ping happen within the wait below.
                    Net.Connection.Ping.data.UpdateFreq = 0.1;
                    Net.Connect();
                    // The protocol name is the assert message, so a failure shows which pass
                    // broke.
                    Assert.True(EngineHost.RunUntil(() => Net.Connection.Connected), Protocol);
                    // The connection pings at the ping's own period; the server answers.
                    Assert.True(EngineHost.RunUntil(() => Net.Connection.Ping.data.Last > 0, 5), Protocol);

                    // UDP has no connect step: the server meets the client at its first packet.
                    Net.Connection.SendEcho("echo " + Protocol + " 한글");
                    // For UDP, OnConnect=|True| can only follow the echo, since that is the first
                    // packet the server sees.
                    Assert.True(EngineHost.RunUntil(() => Logged("OnConnect=|True|")), Protocol);
                    // The echo carries non-ASCII text, which checks that strings keep their
                    // encoding both ways.
                    Assert.True(EngineHost.RunUntil(() => Logged("> echo " + Protocol + " 한글")), Protocol);

                    // The script arguments are written in order, an object and then a string, and
                    // the callback reads them back in the same order.
                    xBitStream Data = new xBitStream();
                    Data.WriteObject(7);
                    Data.WriteString("wolf " + Protocol);
                    string Reply = null;
                    // The reply holds the int as an xDataInt, whose text is 7.
                    Net.RequestScript("Quest.Start", Data, (Connection, Stream) => Reply = Stream.ReadObject(typeof(xDataInt)) + " " + Stream.ReadString());
                    Assert.True(EngineHost.RunUntil(() => Reply != null), Protocol);
                    Assert.Equal("7 wolf " + Protocol, Reply);
                    Assert.True(Logged("RecvScript|Quest.Start"), Protocol);

                    if (Protocol == "TCP")
                    {
                        // The server goes away: the client closes, and connecting again fails.
                        Server.Dispose();
                        // After the server closes, the client logs Close Network. The next Connect
                        // fails, with the address and port in its failure log.
                        Assert.True(EngineHost.RunUntil(() => Logged("Close Network")));
                        Net.Connect();
                        Assert.True(EngineHost.RunUntil(() => Logged("OnConnect=|False|서버(TCP:127.0.0.1:" + Server.Port + ") 접속 실패")));
                        // Connecting is false once the failed attempt is over.
                        Assert.False(Net.Connecting);
                    }
                }
                finally
                {
                    // Runs on each pass, also after a failed assert.
                    EngineHost.Quit();
                    Server.Dispose();
                }
            }
        }

        /// <summary>A game's connector whose log is slow as a socket thread ends, so that a new
        /// thread has its socket before the old one cleans up.</summary>
        public class SlowLogConnector : xNetworkConnector
        {
            /// <summary>
            /// Set to the socket thread that logged ThreadSocket.End, so the test can wait for that
            /// thread to finish.
            /// </summary>
            public Thread Ended;
            protected override void Log(params object[] values)
            {
                base.Log(values);
                // Only the end-of-thread log is slowed; values[0] is the first logged value.
                if (!"ThreadSocket.End".Equals(values[0])) return;
                Ended = Thread.CurrentThread;
                // The 300 ms sleep holds the old thread back until after the new link is made.
                Thread.Sleep(300);
            }
        }

        [Fact]
        public void ConnectWhileConnectedClosesTheOldLinkAndOpensAWorkingOne()
        {
            foreach (string Protocol in new[] { "TCP", "UDP" })
            {
                EngineHost.Reset();
                GameServer Server = new GameServer(0, IV, Key);
                try
                {
                    SlowLogConnector Net = AddConnector<SlowLogConnector>(Protocol, Server.Port);
                    Net.Connect();
                    Assert.True(EngineHost.RunUntil(() => Net.Connection.Connected), Protocol);
                    // Keeps the first socket, to tell the new connection from the old one.
                    Socket Old = Net.Connection.Socket;

                    // Nothing arrives on the old link, so only closing it ends its receive; the
                    // old thread ends after the new one has connected, and leaves that link open.
                    Assert.True(Task.Run(Net.Connect).Wait(5000), Protocol);
                    // Waits until the old thread has finished its slowed cleanup; the next wait
                    // checks that the new link is still connected on a different socket.
                    Assert.True(EngineHost.RunUntil(() => Net.Ended != null && !Net.Ended.IsAlive, 5), Protocol);
                    Assert.True(EngineHost.RunUntil(() => Net.Connection.Connected && Net.Connection.Socket != Old, 5), Protocol);
                    // An echo over the new link shows it still works after the old thread has
                    // ended.
                    Net.Connection.SendEcho("again " + Protocol);
                    Assert.True(EngineHost.RunUntil(() => Logged("> again " + Protocol), 5), Protocol);
                }
                finally
                {
                    EngineHost.Quit();
                    Server.Dispose();
                }
            }
        }

        [Fact]
        public void UdpConnectionThatNobodyAnswersClosesAfterLifeTime()
        {
            EngineHost.Reset();
            // LifeTime is static, so its value is saved here and put back in finally.
            double LifeTime = xNetworkConnection.LifeTime;
            using Socket Silent = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // A bound UDP socket that never answers. Binding to port 0 gives a free port, which
            // the connector is pointed at.
            Silent.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                // With 0.5 s, the unanswered connection times out soon.
                xNetworkConnection.LifeTime = 0.5;
                xNetworkConnector Net = AddConnector("UDP", ((IPEndPoint)Silent.LocalEndPoint).Port);
                Net.Connection.Ping.data.UpdateFreq = 0.1;
                Net.Connect();
                // Connecting is true right after Connect, before any answer.
                Assert.True(Net.Connecting);
                Assert.True(EngineHost.RunUntil(() => Logged("Close Network"), 5));
                Assert.False(Net.Connecting);
                // With no reply at all, the connection closes and is not marked connected.
                Assert.False(Net.Connection.Connected);
            }
            finally
            {
                xNetworkConnection.LifeTime = LifeTime;
                EngineHost.Quit();
            }
        }

        [Fact]
        public void UdpPacketsThatArriveOutOfOrderAreAllHandledInOrder()
        {
            EngineHost.Reset();
            using Socket Peer = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // This socket plays the server by hand and sends raw datagrams.
            Peer.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            try
            {
                xNetworkConnector Net = AddConnector("UDP", ((IPEndPoint)Peer.LocalEndPoint).Port);
                Net.Connect();
                // Connected becomes true although the peer has sent nothing yet.
                Assert.True(EngineHost.RunUntil(() => Net.Connection.Connected));
                // The client's local port, so the datagrams can be sent back to it.
                EndPoint Client = new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)Net.Connection.Socket.LocalEndPoint).Port);

                // Datagram 2 comes before datagram 1, and nothing follows them.
                foreach (var (Order, Text) in new[] { (2, "second"), (1, "first") })
                {
                    xBitStream Stream = new xBitStream();
                    xPacket.WriteOrder(Stream, xPacket.eOrder.ECHO);
                    Stream.WriteString(Text);
                    byte[] Data = Stream.ToByteArray();
                    // Datagram layout built here: one order byte, then the payload length as a
                    // ushort from BitConverter, then the payload, which is the ECHO order and its
                    // text.
                    Peer.SendTo(new[] { (byte)Order }.Concat(BitConverter.GetBytes((ushort)Data.Length)).Concat(Data).ToArray(), Client);
                }
                // Both texts must appear, though second arrived first and nothing came after them.
                // So the held datagram is handled once its missing predecessor arrives.
                Assert.True(EngineHost.RunUntil(() => Logged("> first") && Logged("> second"), 5));
                // first is logged before second, in sequence order.
                Assert.True(Array.FindIndex(EngineHost.Logs, l => l.Contains("> first")) < Array.FindIndex(EngineHost.Logs, l => l.Contains("> second")));
            }
            finally
            {
                EngineHost.Quit();
            }
        }

        [Fact]
        public void NetworkManagerDisconnectDropsTheCallThatWasRunning()
        {
            EngineHost.Reset();
            // Counts the requests the server receives. The handler runs on server threads, hence
            // Interlocked.
            int Served = 0;
            using ManualResetEventSlim Gate = new ManualResetEventSlim(true);
            // Every call fails with 404; while the gate is shut the answer waits.
            using TestHttpServer Server = new TestHttpServer((Request, Body) => { Interlocked.Increment(ref Served); Gate.Wait(5000); return (string)null; });

            GameObject Managers = new GameObject("Managers");
            // Both objects stay inactive while their components are added and set, and are
            // activated together below.
            Managers.SetActive(false);
            xNetworkManager Manager = Managers.AddComponent<xNetworkManager>();
            Managers.AddComponent<xSoapManager>().Namespace = new xSoapNamespace();
            GameObject Root = new GameObject("Service");
            Root.SetActive(false);
            xUnityHttpConnection Connection = Root.AddComponent<xUnityHttpConnection>();
            // Hosts maps the name Local to the server's host and port.
            Connection.Hosts = new System.Collections.Generic.List<xStringKeyPair> { new xStringKeyPair("Local", new Uri(Server.Url).Authority) };
            Connection.SecretManager = new xSecretManager();
            Connection._AuthKey = "AUTH7";
            Root.AddComponent<xRemoteService>().Connection = Connection;
            GameObject User = new GameObject("User");
            User.transform.SetParent(Root.transform);
            User.AddComponent<xRemoteController>()._Name = "User";
            xRemoteMethod Method = User.AddComponent<xRemoteMethod>();
            Method._Name = "GetProfile";
            Managers.SetActive(true);
            Root.SetActive(true);
            // One step lets the components start.
            EngineHost.Step();
            int Calls = 0;

            // Disconnect while the manager waits to send a failed call again: it is not sent again.
            Method.Request(m => Calls++);
            // NETWORK ERROR is logged after the first 404.
            Assert.True(EngineHost.RunUntil(() => EngineHost.Logs.Any(l => l.Contains("NETWORK ERROR"))));
            Manager.Disconnect();
            EngineHost.RunFor(1f);
            // State is 0 and the callback never ran, so the call was dropped rather than finished.
            Assert.Equal(0, Manager.State);
            Assert.Equal(0, Calls);

            // Disconnect while a call waits for its answer, and a new call at once: only the new
            // one runs, and its three failed tries end in one callback.
            Gate.Reset();
            Method.Request(m => Calls++);
            // Served reaches 2 when this call's first try is held at the gate, since the earlier
            // call was served once.
            Assert.True(EngineHost.RunUntil(() => Served == 2));
            Manager.Disconnect();
            Method.Request(m => Calls++);
            // Opening the gate releases the held reply; the dropped call's answer must not reach
            // any callback.
            Gate.Set();
            Assert.True(EngineHost.RunUntil(() => Calls > 0));
            EngineHost.RunFor(1f);
            // Only the new call's callback ran, and only once.
            Assert.Equal(1, Calls);
            // 5 = 1 try of the first call + 1 of the dropped call + 3 of the new one.
            Assert.Equal(5, Served);
        }

        public enum eKind { Wolf, Dragon }

        public class Monster : xUnityNetworkObject
        {
            /// <summary>
            /// A starting value other than the one written below shows whether the mapping set the
            /// field.
            /// </summary>
            public eKind Kind = eKind.Wolf;
            public Monster(int Type, string Name) : base(Type, Name) { }
            public Monster(xStringTable Table) : base(Table) { }
        }

        [Fact]
        public void NetworkObjectEnumFieldRoundTripsThroughText()
        {
            EngineHost.Reset();
            // ToHashTable writes the object into a string table, which the Table constructor reads
            // back.
            xStringTable Table = new Monster(1, "boss") { Kind = eKind.Dragon }.ToHashTable();
            Assert.Equal(eKind.Dragon, new Monster(Table).Kind);
            // The OBJECT_DATA entry is replaced by brace text with the enum name in lowercase, and
            // Dragon still comes back. So the enum name is parsed regardless of case.
            Table["OBJECT_DATA"] = "{Kind=dragon}";
            Assert.Equal(eKind.Dragon, new Monster(Table).Kind);
        }

        [Fact]
        public void SessionIsFoundAfterLoginAndGoneAfterItExpires()
        {
            EngineHost.Reset();
            // Built with null for several arguments; only Login and the session are used.
            xNetworkConnection Connection = new xNetworkConnection(null, true, true, null, IV, Key);
            // A fresh Guid keeps the session id apart from other sessions held by xSession.
            string SessionID = Guid.NewGuid().ToString("N");

            // Login stores the account id and creates the session that GetSession finds under its
            // id.
            Connection.Login(42, SessionID);
            Assert.True(ReferenceEquals(Connection.Session, xSession.GetSession(SessionID)));
            // The account id reads back as a ulong, hence 42UL.
            Assert.Equal(42UL, Connection["AccountID"]);

            // CheckAlive at the current time keeps the session, and at LifeTime + 1 past now it
            // removes it.
            xSession.CheckAlive(xTime.Now());
            Assert.NotNull(xSession.GetSession(SessionID));
            xSession.CheckAlive(xTime.Now() + xSession.LifeTime + 1);
            Assert.Null(xSession.GetSession(SessionID));
        }
    }
}
