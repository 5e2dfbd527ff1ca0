using System;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Velvero
{
    /// <summary>
    /// 서버/클라이언트 네트워크 연결자 클래스
    /// </summary>
    public class xNetworkConnector : xMonoBehaviour
    {
        //=========================================
        // 필드 & 속성
        //=========================================
        public xNetworkConnection Connection { get; private set; }
        /// <summary>
        /// Set by Connect, and cleared by OnConnect, by OnClose, or when the socket thread fails to
        /// start.
        /// </summary>
        public bool Connecting { get; protected set; }
        public xSafeQueue<xNetPacket> RecvQueue { get; protected set; }

        //=========================================
        // 인스펙터
        //=========================================
        // ==== 공통 ====
        public string ClientVersion;

        // ==== 소켓 ====
        public string ProtocolType = "UDP";
        public bool Blocking = true;

        // ==== 네트워크 ====
        public string ServerAddress;
        public int    ServerPort;

        // ==== 암호화 ====
        public string CryptogramIV;
        public string CryptogramKey;

        //=========================================
        // 메소드
        //=========================================

        // ==== 상속 함수 ====
        protected virtual void ThreadSocket()
        {                       
            // Runs on SocketThread. It connects under xLock and then stays in RecvSocket while
            // receiving. On exit it clears SocketThread, which Connect polls, and closes the
            // socket if it is still the one this thread opened.
            Log("ThreadSocket.Begin");
            Socket OwnSocket = null;
            try
            {
                // 스레드 충돌 방지를 위해 잠금
                xLock.Lock(this);
                try
                {
                    // The lock covers only the connect call. The finally releases it before
                    // receiving starts, on failure as well as on success.
                    if (!Connection.Connect(ProtocolType, ServerAddress, ServerPort, CryptogramIV, CryptogramKey))
                        throw new Exception(string.Format("서버({0}:{1}:{2}) 접속 실패", ProtocolType, ServerAddress, ServerPort));
                }
                catch (ThreadAbortException e)
                {
                    // 스레드 취소일때 예외
                    throw e;
                }
                catch (Exception e)
                {
                    // 실패
                    OnConnect(false, e.Message);
                    // Still under the lock, so the socket closed here is the one this thread opened.
                    SocketThread = null;
                    Connection.Close();
                    return;
                }
                finally
                {
                    // 잠금 해제
                    xLock.Unlock(this, true);
                }

                // 성공
                OwnSocket = Connection.Socket;
                Connection.RecvTime = xTime.Now();
                // Stays here while receiving. Anything it throws falls to the handlers below and
                // then to the cleanup after them.
                Connection.RecvSocket();
            }
            catch (ThreadAbortException)
            {
                // 스레드 취소일때 예외                
            }
            catch (xNetworkResultException e)
            {
                // 네트워크 결과 코드 예외   
                Error(e.Message);
            }
            catch (xNetworkException e)
            {
                // 네트워크 예외
                Error(e);
            }
            catch (Exception e)
            {
                // 기타 예외
                Error(e);
            }
            
            // Cleared before the socket is closed, so the wait loop in Connect can end.
            SocketThread = null;
            Log("ThreadSocket.End");

            // 소켓 닫기
            if (Connection.Socket == OwnSocket) Connection.Close();
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the inspector. These are the
        /// inspector defaults.
        /// </summary>
        protected virtual void Reset()
        {
            ServerAddress   = "localhost";
            ClientVersion   = "1.0.0.0";
            ServerPort      = 10000;
            ProtocolType    = "UDP";
            CryptogramIV    = "1234567890abcdef";
            CryptogramKey   = "1234567890abcdef1234567890abcdef";
        }

        /// <summary>
        /// Blocking is read only here, so changing it after Awake has no effect. The connect call
        /// passes the current address, port, IV and key again.
        /// </summary>
        protected override void Awake()
        {
            // 큐 생성
            RecvQueue  = new xSafeQueue<xNetPacket>();
            
            // 연결자
            Connection = new xNetworkConnection(this, false, Blocking, DoRecv, CryptogramIV, CryptogramKey);
            
            // 커넥팅 초기화
            Connecting = false;
        }
                
        protected virtual void Start()
        {

        }                

        /// <summary>
        /// Handles all queued packets on the main thread, then updates the connection. Any
        /// exception, including one from a handler or an unknown order, closes the connection.
        /// </summary>
        public virtual void FixedUpdate()
        {
            try
            {
                if (!Connection.Connected)
                    return;
            
                // 네트워크 패킷 처리
                xNetPacket packet = null;
                // DoRecv fills RecvQueue. The loop relies on Dequeue returning null once the queue
                // is empty.
                while ((packet = RecvQueue.Dequeue()) != null)
                    OnRecv(packet.Connection, packet.Stream);

                // 네트워크 갱신
                Connection.OnUpdate(xTime.Now(), false);
            }
            catch (CryptographicException e)
            {
                // 암호화/복호화 예외
                Error(e.Message);

                // 연결종료
                Connection.Close();
            }
            catch (xNetworkException e)
            {
                // 네트워크 예외    
                Error(e.Message);

                // 연결종료
                Connection.Close();
            }
            catch (Exception e)
            {
                // 기타 예외
                Error(e);

                // 연결종료
                Connection.Close();
            }
        }

        public virtual void OnApplicationQuit()
        {            
            Connection.Close();
        }

        // ==== 네트워킹 함수 ====
        public virtual void Connect()
        {
            // If already connected, it closes the connection, which wakes the old thread's receive,
            // and waits for that thread to clear SocketThread. That thread then closes only the
            // socket it opened, so it leaves the new one alone.
            try
            {
                // 이미 연결중일시
                if (Connection.Connected)
                {
                    Connection.Close();

                    // 이전 스레드 완료 대기
                    while (SocketThread != null)
                        Thread.Sleep(1);
                }

                // 커넥팅
                Connecting = true;

                // 스레드 생성 / 실행
                SocketThread = new Thread(ThreadSocket);
                SocketThread.Start();
                // Yields briefly so the new thread can begin running.
                Thread.Sleep(1); // 시스템 컨텍스트 변경

                // 정상
            }
            catch (Exception e)
            {
                // 실패
                Connecting = false;
                Error(e.Message);
            }
        }

        /// <summary>
        /// Reached from the socket thread on a failed connect, and from FixedUpdate on ACCEPT.
        /// Overrides run on whichever thread called it.
        /// </summary>
        protected virtual void OnConnect(bool Result, string ErrorMsg)
        {
            // 커넥팅 초기화
            Connecting = false;
            Log("OnConnect=", Result, ErrorMsg);            
        }

        public virtual void OnClose()
        {
            // 커넥팅 초기화
            Connecting = false;
            Log("Close Network");
        }

        /// <summary>
        /// These log methods read Connection, so they depend on Awake having run.
        /// </summary>
        protected override void Log(params object[] values)
        {
            xDebug.Log(xDebug.eLogLevel.Release, string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), Connection.ID, xObject.ValueToString(values)));
        }

        protected override void Warning(params object[] values)
        {
            xConsole.WriteColor(string.Format("{0}|{1}|{2} > {3}", xTime.GmtNowToString(), Connection.ID, xDebug.CallFunctionPos(2, false), xObject.ValueToString(values)), ConsoleColor.DarkYellow, ConsoleColor.Black);
        }

        protected override void Error(params object[] values)
        {
            xConsole.WriteColor(string.Format("{0}|{1}|{2} > {3}", xTime.GmtNowToString(), Connection.ID, xDebug.CallFunctionPos(2, false), xObject.ValueToString(values)), ConsoleColor.Red, ConsoleColor.Black);
        }

        /// <summary>
        /// The caller's stream is read from position 0 for its remaining bits. Those bits are
        /// written after a fresh SCRIPT order and the script name. The handler is keyed by script
        /// name, so a second request for the same name replaces the first.
        /// </summary>
        public void RequestScript(string ScriptName, xBitStream Stream = null, xOnRecv RecvMathod = null)
        {
            bool[] otherBits = null;
            if (Stream != null)
            {
                // Rewinds and reads the stream passed in, so its position changes for the caller.
                Stream.Position = 0;
                otherBits = Stream.ReadAfter();
            }

            // 이벤트 등록
            RecvScriptMathods[ScriptName] = RecvMathod;

            // 명령어 갱신
            Stream = new xBitStream();
            xPacket.WriteOrder(Stream, xPacket.eOrder.SCRIPT);

            // 스크립트 등록
            Stream.WriteString(ScriptName);

            // 기타 파라미터 등록
            if (otherBits != null)
                Stream.WriteBools(otherBits);

            // 패킷 전송
            Connection.Send(Stream, true);
        }

        // ==== 이벤트 및 프로퍼티 ====
        private void DoRecv(xNetworkConnection Connection, xBitStream Stream)
        {
            // Only queues the packet. OnRecv runs later from FixedUpdate.
            RecvQueue.Enqueue(new xNetPacket(Connection, Stream));
        }

        protected void OnRecv(xNetworkConnection Connection, xBitStream Stream)
        {
            // 명령어
            xPacket.eOrder order = xPacket.ReadOrder(Stream);
            // The order is read first, and the rest of the stream is left for the chosen handler.
            switch (order)
            {
                case xPacket.eOrder.ACCEPT: RecvAccept(Connection, Stream); break;
                case xPacket.eOrder.PING:   RecvPing(Connection, Stream);   break;
                case xPacket.eOrder.ECHO:   RecvEcho(Connection, Stream);   break;
                case xPacket.eOrder.SCRIPT: RecvScript(Connection, Stream); break;
                default:
                    // FixedUpdate catches this and closes the connection.
                    throw new xNetworkUnknownOrderException(string.Format("Order({0})", order));
            }
        }

        private void RecvAccept(xNetworkConnection Connection, xBitStream Stream)
        {
            OnConnect(true, "");
        }

        private void RecvPing(xNetworkConnection Connection, xBitStream Stream)
        {            
            // 핑측정
            if (Connection.Ping.data.End(xTime.Now()))
            {
                // 핑 값 출력
                Warning(string.Format("PING : {0:f6}", Connection.Ping.data.Avg.ToString()));
            }
        }

        private void RecvEcho(xNetworkConnection Connection, xBitStream Stream)
        {
            // 받은 문자열 출력
            Log(Stream.ReadString());
        }

        private void RecvScript(xNetworkConnection Connection, xBitStream Stream)
        {
            // 수신스크립트명
            string scriptName  = Stream.ReadString();
            Log("RecvScript", scriptName);

            // 메소드 확인
            xOnRecv OnRecvMathod = RecvScriptMathods[scriptName];
            // With a null handler, the text after the first dot selects a method named Recv plus
            // that text; without a dot the whole name is used. Example: "Quest.Start" invokes
            // RecvStart, and "A.B.C" invokes RecvB.
            if (OnRecvMathod == null)
            {
                // 프로토콜 메소드명
                string[] split = scriptName.Split('.');
                string funcName = split.Length > 1 ? split[1] : split[0];

                // 프로토콜 처리함수 직접 호출
                xObject.Invoke(this, "Recv" + funcName, Connection, Stream);
                return;
            }

            // 스크립트 메소드 호출
            OnRecvMathod(Connection, Stream);
        }

        //=========================================
        // 참조
        //=========================================
        private xSafeDictionary<string, xOnRecv> RecvScriptMathods = new xSafeDictionary<string, xOnRecv>();
        protected Thread SocketThread;
    }
}
