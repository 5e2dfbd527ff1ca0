using System;
using System.Linq;
using UnityEngine;
using Velvero;
using VelveroStubs;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class NetworkTests
    {
        const string IV = "1234567890abcdef";
        const string Key = "1234567890abcdef1234567890abcdef";

        // xDebug appends the call trace after the first line of a log.
        static bool Logged(string Ending) => EngineHost.Logs.Any(l => l.Split('\n')[0].TrimEnd().EndsWith(Ending));

        static xNetworkConnector AddConnector(string Protocol, int Port) => Spawn<xNetworkConnector>("Network", Net =>
        {
            Net.ProtocolType = Protocol;
            Net.ServerAddress = "127.0.0.1";
            Net.ServerPort = Port;
            Net.CryptogramIV = IV;
            Net.CryptogramKey = Key;
        });

        [Fact]
        public void PacketClientConnectsEchoesAndRunsScriptsOverTcpAndUdp()
        {
            foreach (string Protocol in new[] { "TCP", "UDP" })
            {
                EngineHost.Reset();
                GameServer Server = new GameServer(0, IV, Key);
                try
                {
                    xNetworkConnector Net = AddConnector(Protocol, Server.Port);
                    Net.Connect();
                    Assert.True(EngineHost.RunUntil(() => Net.Connection.Connected), Protocol);

                    // UDP has no connect step: the server meets the client at its first packet.
                    Net.Connection.SendEcho("echo " + Protocol + " 한글");
                    Assert.True(EngineHost.RunUntil(() => Logged("OnConnect=|True|")), Protocol);
                    Assert.True(EngineHost.RunUntil(() => Logged("> echo " + Protocol + " 한글")), Protocol);

                    xBitStream Data = new xBitStream();
                    Data.WriteObject(7);
                    Data.WriteString("wolf " + Protocol);
                    string Reply = null;
                    Net.RequestScript("Quest.Start", Data, (Connection, Stream) => Reply = Stream.ReadObject(typeof(xDataInt)) + " " + Stream.ReadString());
                    Assert.True(EngineHost.RunUntil(() => Reply != null), Protocol);
                    Assert.Equal("7 wolf " + Protocol, Reply);
                    Assert.True(Logged("RecvScript|Quest.Start"), Protocol);

                    if (Protocol == "TCP")
                    {
                        // The server goes away: the client closes, and connecting again fails.
                        Server.Dispose();
                        Assert.True(EngineHost.RunUntil(() => Logged("Close Network")));
                        Net.Connect();
                        Assert.True(EngineHost.RunUntil(() => Logged("OnConnect=|False|서버(TCP:127.0.0.1:" + Server.Port + ") 접속 실패")));
                        Assert.False(Net.Connecting);
                    }
                }
                finally
                {
                    EngineHost.Quit();
                    Server.Dispose();
                }
            }
        }

        [Fact]
        public void SessionIsFoundAfterLoginAndGoneAfterItExpires()
        {
            EngineHost.Reset();
            xNetworkConnection Connection = new xNetworkConnection(null, true, true, null, IV, Key);
            string SessionID = Guid.NewGuid().ToString("N");

            Connection.Login(42, SessionID);
            Assert.Same(Connection.Session, xSession.GetSession(SessionID));
            Assert.Equal(42UL, Connection["AccountID"]);

            xSession.CheckAlive(xTime.Now());
            Assert.NotNull(xSession.GetSession(SessionID));
            xSession.CheckAlive(xTime.Now() + xSession.LifeTime + 1);
            Assert.Null(xSession.GetSession(SessionID));
        }
    }
}
