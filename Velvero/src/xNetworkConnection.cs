/*
 * Carries framed binary packets over one TCP or UDP socket. Outgoing data goes into an 8192-byte
 * send buffer as a 2-byte size header (bit 15 marks encryption) plus payload; for UDP, every
 * buffer also starts with an order byte. The buffer is flushed when full or every SendFreq from
 * OnUpdate. Buffers read by RecvSocket or the TCP EndRecv callback pass through EnqueueRecvPacket,
 * which puts UDP buffers back in order. UpdateRecv then joins headers and payloads across buffers,
 * decrypts them and hands each packet to OnRecv. OnUpdate also drives expiry and pings.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Threading;
using System.Net;
using System.Net.Sockets;

using Velvero;

using Debug = Velvero.xDebug;

namespace Velvero
{
    /// <summary>
    /// Network Connection
    /// </summary>
    /// Packet Header = PacketOrderSize(UDP=1|TCP=0) + Header(2)
    public class xNetworkConnection : xNetwork
    {
        /// <summary>
        /// Silence limit in xTime.Now units, shared by every connection: a server expels a peer,
        /// and a client closes, once no data has arrived for this long.
        /// </summary>
        public static double LifeTime = 300;

        //-----------------------------------------------------------------------------
        // field
        //-----------------------------------------------------------------------------
        #region field

        public const byte PACKET_HEADER_SIZE = 2;

        /// <summary>
        /// True for the accepting side. It selects expiry or pinging in OnUpdate, makes OnUpdate
        /// parse received data, caps packets per UpdateRecv call and keeps a UDP socket open in
        /// Close.
        /// </summary>
        public bool Server;
        public bool Blocking;
        /// <summary>
        /// The client Connect sets these. RecvSocket and RecvString overwrite RemoteEP with each
        /// datagram's sender, and Write always sends to RemoteEP.
        /// </summary>
        public EndPoint LocalEP;
        public EndPoint RemoteEP;

        /// <summary>
        /// Receives every complete, decrypted packet as a stream from UpdateRecv.
        /// </summary>
        xOnRecv OnRecv;

        /// <summary>
        /// Raw received buffers, in delivery order, waiting for UpdateRecv to cut them into
        /// packets.
        /// </summary>
        protected xSafeQueue<xBinaryPacket> RecvQueue = new xSafeQueue<xBinaryPacket>();
        /// <summary>
        /// Bytes used in SendBuffer, counting the UDP order byte and headers. Zero means the next
        /// write starts a new buffer and, for UDP, a new order number.
        /// </summary>
        int SendBufferPos = 0;
        byte[] SendBuffer = new byte[8192];
        /// <summary>
        /// Holds the header and then the payload of the packet UpdateRecv is assembling; RecvString
        /// also reads into it.
        /// </summary>
        byte[] RecvBuffer = new byte[8192];
        byte[] TcpRecvBuffer = null;    // TCP 전용 , APM  ASync recv 에서만 사용한다.

        // 수신관련
        int RecvBufferPos = 0;
        /// <summary>
        /// Zero means the next incoming bytes are header bytes.
        /// </summary>
        ushort RecvHeader = 0;  // Bit15 : Cryptogram Use, Bit 0~14 : Size

        // 네트웍 진단 
        public double SendTime;
        /// <summary>
        /// Time of the last flush check in OnUpdate, used to pace flushes at SendFreq.
        /// </summary>
        double SentTime;
        /// <summary>
        /// Set on every received buffer, while SendTime is set before every SendTo. A client treats
        /// a SendTime later than RecvTime as an unanswered send.
        /// </summary>
        public double RecvTime;
        byte SendOrder = 0; // 0=Reserved
        byte RecvOrder = 0; // 0=Reserved
        protected int NetworkWarningCount = 0;

        /// <summary>
        /// 1 for UDP, where each datagram starts with an order byte, and 0 for TCP. Both Connect
        /// overloads set it, and it is the offset of data within received buffers.
        /// </summary>
        byte PacketOrderSize = 1;       // UDP Only
        protected xSyncObject<bool> Updating = new xSyncObject<bool>(false);

        /// <summary>
        /// Running count of received bytes, added to in EnqueueRecvPacket and cleared by Reset.
        /// </summary>
        xSyncObject<UInt64> RecvBytes = new xSyncObject<UInt64>(0);
        public Socket Socket { get; protected set; }
        public bool Connected { get; protected set; }
        /// <summary>
        /// These read back as "Unknown" or 0 when the endpoint is null or not an IPEndPoint,
        /// because the cast or dereference throws inside the try.
        /// </summary>
        public String LocalAddress
        {
            get
            {
                try { return ((IPEndPoint)LocalEP).Address.ToString(); }
                catch { return "Unknown"; }
            }
        }
        public Int32 LocalPort
        {
            get
            {
                try { return ((IPEndPoint)LocalEP).Port; }
                catch { return 0; }
            }
        }
        public String RemoteAddress
        {
            get
            {
                try { return ((IPEndPoint)RemoteEP).Address.ToString(); }
                catch { return "Unknown"; }
            }
        }
        public Int32 RemotePort
        {
            get
            {
                try { return ((IPEndPoint)RemoteEP).Port; }
                catch { return 0; }
            }
        }

        /// <summary>
        /// UDP buffers that arrived out of turn, keyed by order byte, until EnqueueRecvPacket can
        /// release them in sequence.
        /// </summary>
        xSafeDictionary<int, xBinaryPacket> RecvDelayQueue = new xSafeDictionary<int, xBinaryPacket>();
        public IPAddress GetIPAddress(string HostNameOrAddress)
        {
            try
            {
                // Returns the first IPv4 address the name resolves to, or IPAddress.Any if there
                // is none. A failed lookup returns null, which makes the IPEndPoint built from it
                // in Connect throw, so Connect returns false.
                IPAddress[] Addresses = Dns.GetHostAddresses(HostNameOrAddress);

                IPAddress IP = IPAddress.Any;
                foreach (var Address in Addresses)
                {
                    if (Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IP = Address;
                        break;
                    }
                }
                return IP;
            }
            catch { return null; }
        }

        public xVersion EngineVersion = new xVersion(0);
        public xVersion ClientVersion = new xVersion(0);

        public xStopWatch Ping = new xStopWatch(5);

        /// <summary>
        /// Reads go to the session first and fall back to the base indexer when that throws,
        /// including when Session is null. Writes that fail, such as while Session is null, are
        /// dropped silently.
        /// </summary>
        public override object this[string Key]
        {
            get
            {
                try
                {
                    return Session[Key];
                }
                catch
                {
                    return base[Key];
                }
            }
            set
            {
                try
                {
                    Session[Key] = value;
                }
                catch { }
            }
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Construct
        //-----------------------------------------------------------------------------
        #region Construct
        //-----------------------------------------------------------------------------
        // xNetworkConnection
        //-----------------------------------------------------------------------------
        public xNetworkConnection(System.Object Parent, bool Server, bool Blocking, xOnRecv OnRecv, string CryptogramIV, string CryptogramKey) : base("xNetworkConnection", "NC")
        {
            // Parent must be an xNetworkConnector, since Close casts it to call OnClose.
            this.Parent = Parent;
            this.Server = Server;
            this.OnRecv = OnRecv;

            // Reset also installs the IV and key used for encrypted packets.
            Reset(CryptogramIV, CryptogramKey);
        }
        //-----------------------------------------------------------------------------
        // ~xNetworkConnection
        //-----------------------------------------------------------------------------
        ~xNetworkConnection()
        {
            Close();
        }

        public virtual void Reset(string CryptogramIV, string CryptogramKey)
        {
            // Returns the object to an unconnected state. The socket reference is dropped without
            // being closed, queues and order counters are cleared, the byte count is zeroed, and
            // all three times are set to now so liveness checks restart from this moment.
            Connected = false;

            Socket = null;

            TcpRecvBuffer = null;
            Session = null;

            SendBufferPos = 0;
            NetworkWarningCount = 0;
            SendOrder = 0;
            RecvOrder = 0;

            RecvBytes.Value = 0;
            SendTime = RecvTime = SentTime = xTime.Now();

            RecvQueue.Clear();
            RecvDelayQueue.Clear();

            SetDataCryptogram(CryptogramIV, CryptogramKey);
        }

        #endregion

        //-----------------------------------------------------------------------------
        // Connect & Close
        //-----------------------------------------------------------------------------
        #region Connect & Close
        //-----------------------------------------------------------------------------
        // Connect
        //-----------------------------------------------------------------------------
        public bool Connect(string Protocol, string Address, int Port, string CryptogramIV, string CryptogramKey)
        {
            try
            {
                Print("Connect(", Address, Port, ")");

                // Reset runs first, so no queued data, order numbers or held UDP buffers carry
                // over from an earlier connection.
                Reset(CryptogramIV, CryptogramKey);
                // Matching ignores case. A protocol other than TCP or UDP leaves both types
                // Unknown.
                Protocol = Protocol.ToUpper();

                SocketType _SocketType = SocketType.Unknown;
                ProtocolType _ProtocolType = ProtocolType.Unknown;

                if (Protocol == "TCP")
                {
                    _SocketType = SocketType.Stream;
                    _ProtocolType = ProtocolType.Tcp;
                    Blocking = true;
                    PacketOrderSize = 0;
                }
                else if (Protocol == "UDP")
                {
                    _SocketType = SocketType.Dgram;
                    _ProtocolType = ProtocolType.Udp;
                    Blocking = true;
                    PacketOrderSize = 1;
                }

                Socket = new Socket(AddressFamily.InterNetwork, _SocketType, _ProtocolType);
                RemoteEP = new IPEndPoint(GetIPAddress(Address), Port);
                // Port 0 lets the operating system choose the local port.
                LocalEP = new IPEndPoint(IPAddress.Any, 0);

                SetSocketOption(Socket, false, Blocking);
                Socket.Bind(LocalEP);

                // Only TCP connects. For UDP nothing is exchanged, Connected becomes true at once,
                // and Write addresses each datagram to RemoteEP.
                if (_ProtocolType == ProtocolType.Tcp) Socket.Connect(RemoteEP);
                return Connected = true;
            }
            catch(Exception e)
            {
                // Any failure, from name lookup to connect, is logged and reported as false, with
                // Connected left false.
                Error(e);
            }
            return false;
        }
        //-----------------------------------------------------------------------------
        // Connect
        //-----------------------------------------------------------------------------
        public bool Connect(Socket Socket, EndPoint RemoteEP, string CryptogramIV, string CryptogramKey)
        {
            try
            {
                // Takes over a socket from the accepting side. Reset runs before the socket is
                // stored because Reset clears Socket.
                Reset(CryptogramIV, CryptogramKey);
                this.Socket = Socket;
                this.RemoteEP = RemoteEP;

                if (Socket.ProtocolType == ProtocolType.Tcp)
                {
                    PacketOrderSize = 0;
                    TcpRecvBuffer = new byte[8192];
                    // TCP reads start here through EndRecv, which queues each read for UpdateRecv
                    // and begins the next one.
                    Socket.BeginReceive(TcpRecvBuffer, 0, TcpRecvBuffer.Length, SocketFlags.None, EndRecv, this);
                }
                else
                {
                    // A UDP connection starts no read here.
                    PacketOrderSize = 1;
                }

                xBitStream Stream = new xBitStream();
                // The ACCEPT order is only buffered, unencrypted; it leaves on the next Flush,
                // normally from OnUpdate.
                xPacket.WriteOrder(Stream, xPacket.eOrder.ACCEPT);
                Send(Stream, false);
                return Connected = true;
            }
            catch(Exception e)
            {
                Error(e);
            }
            return false;
        }
        //-----------------------------------------------------------------------------
        // Disconnect
        //-----------------------------------------------------------------------------
        public void Disconnect()
        {
            // Only marks the connection down. The socket stays open, RecvSocket's loop ends at its
            // next check, and OnUpdate returns false.
            Connected = false;
        }
        //-----------------------------------------------------------------------------
        // Close from Active  
        //-----------------------------------------------------------------------------
        public void Close()
        {
            xLock.Lock(this);

            try
            {
                // A second Close finds Socket null after the first Reset, returns here and does
                // not call OnClose again.
                if (Socket == null) return;

                if (Server == false || Socket.ProtocolType == ProtocolType.Tcp)
                {
                    try { Socket.Shutdown(SocketShutdown.Both); }
                    catch { }
                    Socket.Close();
                }
                // Reset reuses the current IV and key hex strings, so the cryptogram settings
                // survive the close.
                Reset(DataIVHex, DataKeyHex);
            }
            finally
            {
                xLock.Unlock(this);
            }

            ((xNetworkConnector)Parent).OnClose();
            // The parent's OnClose runs outside the lock and before RemoteEP is cleared, so
            // RemoteAddress still reports the peer during it.
            RemoteEP = null;
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Log
        //-----------------------------------------------------------------------------
        #region Log
        protected override void Log(params object[] values)
        {
            // Log goes to xDebug at Release level. Print, Warning and Error write to the console
            // in white, dark yellow and red, each prefixed with the GMT time and this connection's
            // ID.
            Debug.Log(xDebug.eLogLevel.Release, string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), ID, xObject.ValueToString(values)));
        }
        protected override void Print(params object[] values)
        {
            xConsole.WriteColor(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), ID, xObject.ValueToString(values)), ConsoleColor.White, ConsoleColor.Black);
        }
        protected override void Warning(params object[] values)
        {
            xConsole.WriteColor(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), ID, xObject.ValueToString(values)), ConsoleColor.DarkYellow, ConsoleColor.Black);
        }
        protected override void Error(params object[] values)
        {
            // Error also adds the caller's position from xDebug.CallFunctionPos.
            xConsole.WriteColor(string.Format("{0}|{1}|{2} > {3}", xTime.GmtNowToString(), ID, xDebug.CallFunctionPos(2, false), xObject.ValueToString(values)), ConsoleColor.Red, ConsoleColor.Black);
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Update
        //-----------------------------------------------------------------------------
        #region Update

        //-----------------------------------------------------------------------------
        // OnUpdate
        //-----------------------------------------------------------------------------
        public bool OnUpdate(double Now, bool UseLifeTime)
        {
            // Updating keeps calls from overlapping. When EqualChange does not move it from false
            // to true, the call returns true without doing anything, and the finally block puts it
            // back to false.
            if (Updating.EqualChange(false, true) == false) return true;

            try
            {
                // A disconnected connection reports false on every call until it is connected
                // again.
                if (Connected == false) return false;

                // Only a server parses received data here; a client's RecvSocket parses after each
                // read.
                if (Server == true) UpdateRecv();

                // 송신 주기
                if (Now - SentTime >= SendFreq)
                {
                    // Example: with SendFreq 0.05 and SentTime 10.00, a call at 10.03 skips the
                    // flush, while one at 10.06 flushes and sets SentTime to 10.06.
                    SentTime = Now;

                    // Flush empties the buffer under the lock, so a packet another thread buffers
                    // right after it is kept for the next round.
                    if (SendBufferPos > 0)
                    {
                        Flush();
                    }
                }

                // A server expels a peer it has not heard from for LifeTime. A client pings every
                // Ping.data.UpdateFreq, and closes (which wakes its receive) when it has sent since
                // its last receive and LifeTime has passed since that receive. It still returns
                // true that round.
                if (Server)
                {
                    // 수신 끊김 판정
                    if (UseLifeTime && Now - RecvTime >= LifeTime)
                    {
                        // Expiry returns false and only marks the connection down through
                        // Disconnect; the socket stays open.
                        Warning("EXPEL|IP=" + RemoteAddress + ":" + RemotePort);
                        Disconnect();
                        return false;
                    }
                }
                else
                {
                    // 핑 전송
                    if (Now - Ping.data.StartTime >= Ping.data.UpdateFreq) SendPing();
                    // 수신 끊김 판정
                    if (SendTime > RecvTime && Now - LifeTime >= RecvTime) Close();
                }
                return true;
            }
            finally
            {
                Updating.Value = false;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Send, SendBytes
        //-----------------------------------------------------------------------------
        #region Send
        //-----------------------------------------------------------------------------
        // SendStream
        //-----------------------------------------------------------------------------
        public void Send(xBitStream Stream, bool UseCryptogram)
        {
            // An empty stream sends nothing, so no zero-size header goes out from here.
            if (Stream.Length <= 0) return;
            Send(Stream.ToByteArray(), UseCryptogram);
        }
        //-----------------------------------------------------------------------------
        // Send
        //-----------------------------------------------------------------------------
        public void Send(byte[] Data, bool UseCryptogram)
        {
            xLock.Lock(this);
            try
            {
                // Encryption happens before framing, so the header's size counts the ciphertext,
                // and bit 15 tells the receiver to decrypt.
                if (UseCryptogram) Data = xCryptogram.Encrypt(Data, DataIV, DataKey, Data.Length, 0);
                WriteSendBuffer(Data, 0, Data.Length, UseCryptogram, true);
            }
            finally
            {
                xLock.Unlock(this);
            }
        }
        //-----------------------------------------------------------------------------
        // WriteSendBuffer
        //-----------------------------------------------------------------------------
        private void WriteSendBuffer(byte[] Data, Int32 Offset, Int32 Size, Boolean UseCryptogram, Boolean UseHeader)
        {
            // Header flag for this packet only. It stops a packet split across several buffers
            // from getting a second header.
            Boolean HeaderSent = false;

            while (Size > 0)
            {
                // Every fresh buffer, including the continuation of a split packet, starts with
                // the next UDP order byte. Order 0 is skipped, so 255 is followed by 1.
                if ((PacketOrderSize > 0) && (SendBufferPos == 0))
                {
                    SendOrder++;
                    if (SendOrder == 0) SendOrder = 1;

                    SendBuffer[SendBufferPos] = SendOrder;
                    SendBufferPos += PacketOrderSize;
                }

                if (UseHeader && (HeaderSent == false))
                {
                    // The 2-byte header must fit whole. If it would straddle the end, the buffer
                    // is flushed and the loop retries on an empty one. The size is written in
                    // BitConverter's byte order, which matches BitConverter.ToUInt16 in
                    // UpdateRecv.
                    if (SendBufferPos + PACKET_HEADER_SIZE <= 8192)
                    {
                        // The size is cast to 16 bits, with bit 15 reserved for the encryption
                        // flag. UpdateRecv rejects a packet whose size plus 2 plus the order byte
                        // exceeds 8192, so payloads stay within 8189 bytes over UDP and 8190 over
                        // TCP.
                        UInt16 SendSize = (ushort)Size;
                        if (UseCryptogram) SendSize |= 0x8000;                          // Bit15(M)
                        System.Buffer.BlockCopy(BitConverter.GetBytes(SendSize), 0, SendBuffer, SendBufferPos, PACKET_HEADER_SIZE);
                        SendBufferPos += PACKET_HEADER_SIZE;
                        HeaderSent = true;
                    }
                    else
                    {
                        Flush(); continue;
                    }
                }

                // Copies as much as fits; a full buffer is flushed, and the rest goes into the
                // next one. Example for UDP: at SendBufferPos 8000, a 500-byte payload gets its
                // header at 8000 and 190 bytes up to 8192, then a flush, a new order byte and the
                // last 310 bytes.
                Int32 Length = Math.Min(Size, 8192 - SendBufferPos);
                if (Length > 0)
                {
                    Buffer.BlockCopy(Data, Offset, SendBuffer, SendBufferPos, Length);
                    SendBufferPos += Length;
                    Offset += Length;
                    Size -= Length;
                }
                else
                {
                    Flush();
                }
            }
        }
        //-----------------------------------------------------------------------------
        // SendBytes
        //-----------------------------------------------------------------------------
        public void SendBytes(byte[] Data, Int32 Offset, Int32 Size)
        {
            // Writes raw bytes with no header, so the receiver's UpdateRecv would read their
            // leading bytes as a size header. SendString uses this path.
            xLock.Lock(this);

            try
            {
                WriteSendBuffer(Data, Offset, Size, false, false);
            }
            finally
            {
                xLock.Unlock(this);
            }
        }
        //-----------------------------------------------------------------------------
        // Flush
        //-----------------------------------------------------------------------------
        public void Flush()
        {
            xLock.Lock(this);

            try
            {
                // Each flushed buffer becomes one Write, and for UDP one datagram. Resetting
                // SendBufferPos to 0 makes the next write start a new order number.
                if (SendBufferPos > 0)
                {
                    Write(SendBuffer, SendBufferPos);
                    SendBufferPos = 0;
                }
            }
            finally
            {
                xLock.Unlock(this);
            }
        }
        //-----------------------------------------------------------------------------
        // SendString		
        //-----------------------------------------------------------------------------
        public void SendString(string String)
        {
            xLock.Lock(this);
            try
            {
                // The text is sent as UTF-8 with no header and no terminating zero byte.
                byte[] byteArray = Encoding.UTF8.GetBytes(String);
                SendBytes(byteArray, 0, byteArray.Length);
            }
            finally
            {
                xLock.Unlock(this);
            }
        }
        //-----------------------------------------------------------------------------
        // Write
        //-----------------------------------------------------------------------------
        private void Write(byte[] Data, Int32 Size)
        {
            if (Size > 8192)
            {
                Error("Over Send Data|Size=" + Size + "||IP=" + RemoteAddress + ":" + RemotePort);
                Disconnect();
                return;
            }

            // SendTo may send fewer bytes than asked, so the loop resends from Start until all
            // Size bytes are gone.
            int Start = 0;
            while (Start < Size)
            {
                try
                {
                    SendTime = xTime.Now();
                    int Byte = Socket.SendTo(Data, Start, Size - Start, SocketFlags.None, RemoteEP);
                    Start += Byte;
                }
                catch (SocketException e)
                {
                    // 10004 is the interrupted-call error and 10035 is would-block. The first
                    // drops the connection, the second retries after yielding the thread, and any
                    // other error also drops the connection.
                    if (e.ErrorCode == 10004)
                    {
                        Error(e.Message);
                        Disconnect();
                        break;
                    }
                    else if (e.ErrorCode == 10035)
                    {
                        Thread.Sleep(0);
                    }
                    else
                    {
                        Error(e);
                        Disconnect();
                        break;
                    }
                }
            }
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Recv
        //-----------------------------------------------------------------------------
        #region Recv
        //-----------------------------------------------------------------------------
        // RecvSocket
        //-----------------------------------------------------------------------------
        public void RecvSocket()
        {
            // Blocking receive loop for a dedicated thread. It runs until Disconnect clears
            // Connected, and each read is queued and then parsed at once by UpdateRecv.
            while (Connected)
            {
                try
                {
                    byte[] Buffer = new byte[8192];
                    // ReceiveFrom overwrites RemoteEP with the sender of each datagram.
                    int Bytes = Socket.ReceiveFrom(Buffer, 0, 8192, SocketFlags.None, ref RemoteEP);
                    // A zero-byte read disconnects; the continue then reaches the loop test, which
                    // ends the loop.
                    if (Bytes == 0)
                    {
                        Error("RecvBytes == 0");
                        Disconnect();
                        continue;
                    }
                    EnqueueRecvPacket(Buffer, Bytes);
                    // Exceptions other than SocketException are not caught here and end the loop.
                    // These include those EnqueueRecvPacket and UpdateRecv throw for a duplicate
                    // or full delay queue or an oversized packet.
                    UpdateRecv();
                }
                catch (ThreadAbortException e)
                {
                    throw e; // Thread Exit
                }
                catch (SocketException e)
                {
                    // Caused by threading 
                    if (e.ErrorCode == 10004)
                    {
                        Thread.Sleep(1);
                    }
                    // OSX WouldBlock
                    else if (e.ErrorCode == 10035)
                    {
                        Thread.Sleep(1);
                    }
                    else
                    {
                        Error(e.Message);
                        Disconnect();
                    }
                }
            }
        }

        public void EnqueueRecvPacket(byte[] RecvBuffer, Int32 Bytes)
        {
            RecvBytes.Value += (ulong)Bytes;
            RecvTime = xTime.Now(); // Ping Time

            // A UDP buffer's first byte is its order number, and 0 marks it unordered, so it is
            // queued at once. TCP ignores this byte because a stream already arrives in order.
            Byte PackeOrder = RecvBuffer[0];
            if (PackeOrder == 0 || Socket.ProtocolType == ProtocolType.Tcp)
            {
                // The packet's Size excludes the order byte; UpdateRecv skips that byte by reading
                // from offset PacketOrderSize.
                RecvQueue.Enqueue(new xBinaryPacket(RecvBuffer, Bytes - PacketOrderSize));
                return;
            }

            // The expected order is RecvOrder plus one, skipping 0: after 255 comes 1.
            byte Order = RecvOrder;

            Order++;
            if (Order == 0) Order = 1; // 0=Reserved

            if (PackeOrder == Order)
            {
                RecvOrder = Order;
                RecvQueue.Enqueue(new xBinaryPacket(RecvBuffer, Bytes - PacketOrderSize));

                // Order moves past the packet just queued, so the release loop below starts at the
                // next expected number.
                Order++;
                if (Order == 0) Order = 1;// 0=Reserved
            }
            else
            {
                // Any other order, earlier or later, is held under its number. A second buffer
                // with an already-held number, or a 128th held buffer, throws xNetworkException to
                // the caller.
                Warning("RecvOrder = " + RecvOrder + " < " + PackeOrder);
                if (RecvDelayQueue.ContainsKey(PackeOrder))
                    throw new xNetworkException("RecvDelayQueue.ContainsKey=" + PackeOrder);
                if (RecvDelayQueue.Count >= 127)
                    throw new xNetworkException("RecvDelayQueue.Count=" + RecvDelayQueue.Count);

                RecvDelayQueue[PackeOrder] = new xBinaryPacket(RecvBuffer, Bytes - PacketOrderSize);
            }

            xBinaryPacket NextPacket;
            // Held packets that now follow RecvOrder are released after it. Example: with RecvOrder
            // 4, order 6 is held. When order 5 arrives it is queued, and 6 right after it.
            while ((NextPacket = RecvDelayQueue[Order]) != null)
            {
                RecvDelayQueue.Remove(Order);
                RecvOrder = Order;
                RecvQueue.Enqueue(NextPacket);

                Order++;
                if (Order == 0) Order = 1; // 0=Reserved
            }
        }

        //-----------------------------------------------------------------------------
        // RecvString
        //-----------------------------------------------------------------------------
        public string RecvString()
        {
            // Reads into the shared RecvBuffer until a read ends on a zero byte or the buffer is
            // full, then returns the text before that last byte as UTF-8. Example: reads of "hi"
            // and then "!\0" give "hi!". A zero inside a read, not at its end, does not stop it.
            int Bytes = 0;
            while (Bytes < RecvBuffer.Length)
            {
                try
                {
                    int Add = Socket.ReceiveFrom(RecvBuffer, Bytes, RecvBuffer.Length - Bytes, SocketFlags.None, ref RemoteEP);
                    if (Add == 0)
                    {
                        Error("RecvBytes == 0");
                        Disconnect();
                        return null;
                    }
                    Bytes += Add;
                    RecvTime = xTime.Now();

                    if (RecvBuffer[Bytes - 1] == 0) break;
                }
                catch (SocketException e)
                {
                    // Would-block (10035) just retries the read. Other socket errors disconnect
                    // and return null, as a zero-byte read does.
                    if (e.ErrorCode != 10035)
                    {
                        Error(e);
                        Disconnect();
                        return null;
                    }
                }
            }
            return Encoding.UTF8.GetString(RecvBuffer, 0, Bytes - 1);
        }

        //-----------------------------------------------------------------------------
        // EndRecv
        //-----------------------------------------------------------------------------
        private void EndRecv(IAsyncResult result)
        {
            try
            {
                if (((xNetworkConnection)result.AsyncState).Socket != Socket) return;

                // A zero-byte read means the peer closed the stream; the exception thrown for it
                // lands in the catch, which disconnects.
                int Bytes = Socket.EndReceive(result);
                if (Bytes == 0) throw new SocketException();

                EnqueueRecvPacket(TcpRecvBuffer, Bytes);
                TcpRecvBuffer = new byte[8192];
                // The next read starts only after this one is queued, so TCP data reaches
                // RecvQueue in stream order. It waits there for UpdateRecv, which a server's
                // OnUpdate calls.
                Socket.BeginReceive(TcpRecvBuffer, 0, TcpRecvBuffer.Length, SocketFlags.None, new AsyncCallback(EndRecv), this);
            }
            catch
            {
                // Any failure, including the end of the stream, marks the connection down, and no
                // further read is begun.
                Disconnect();
            }
        }

        //-----------------------------------------------------------------------------
        // UpdateRecv
        //-----------------------------------------------------------------------------
        /// <remarks>
        /// OnRecv -> OnHost / OnGuest -> OnRecvOrder
        /// </remarks>
        public virtual void UpdateRecv()
        {
            // Counts the packets completed in this call; past 30, a server throws
            // xNetworkOverPacketException.
            int PacketCount = 0;

            xBinaryPacket PendingData = null;
            while ((PendingData = RecvQueue.Dequeue()) != null)
            {
                int Size = PendingData.Size;
                int Index = 0;

                while (Size > 0)
                {
                    // RecvHeader and RecvBufferPos persist across calls and buffers, so a header
                    // or payload split between two buffers, as WriteSendBuffer produces, is joined
                    // here. While RecvHeader is 0, bytes go one at a time into the two header
                    // slots.
                    if (RecvHeader == 0)
                    {
                        RecvBuffer[RecvBufferPos] = PendingData.Data[PacketOrderSize + (Index)];
                        Size--;
                        Index++;
                        RecvBufferPos++;

                        if (RecvBufferPos == PACKET_HEADER_SIZE)
                        {
                            // A header of size 0 without the encryption bit parses as 0, the same
                            // as no header, so the next bytes are read as a new header.
                            RecvHeader = BitConverter.ToUInt16(RecvBuffer, 0);
                            RecvBufferPos = 0;

                            // The limit follows the 8192-byte send buffer. A size of 8190 passes
                            // on TCP but throws on UDP (8193 in total), and the exception goes to
                            // the caller.
                            if (((RecvHeader & 0x7FFF) + PACKET_HEADER_SIZE + PacketOrderSize) > 8192)
                            {
                                Error("Over Recv Header|Size=" + ((RecvHeader & 0x7FFF) + PACKET_HEADER_SIZE + PacketOrderSize) + "|IP=" + RemoteAddress + ":" + RemotePort);
                                throw new xNetworkOverPacketException();
                            }
                        }
                    }
                    else
                    {
                        Boolean Encrypted = (RecvHeader & 0x8000) != 0;
                        UInt16 Size16 = (ushort)(RecvHeader & 0x7FFF);

                        // Copies whichever is smaller: what the packet still needs or what this
                        // buffer still holds. Example: a size of 300 with 100 bytes already in
                        // RecvBuffer and 500 left in the buffer copies 200 and leaves 300 for the
                        // next header.
                        int LeftBytes = Size16 - RecvBufferPos;
                        if (LeftBytes > Size) LeftBytes = Size;

                        System.Buffer.BlockCopy(PendingData.Data, PacketOrderSize + Index, RecvBuffer, RecvBufferPos, LeftBytes);

                        Size -= LeftBytes;
                        Index += LeftBytes;
                        RecvBufferPos += LeftBytes;

                        // The packet is complete, and the state resets before OnRecv runs, so the
                        // next header starts clean.
                        if (Size16 == RecvBufferPos)
                        {
                            RecvHeader = 0;
                            RecvBufferPos = 0;

                            if (Server)
                            {
                                PacketCount++;
                                if (PacketCount > 30)
                                {
                                    Error("Over Recv Packet|IP=" + RemoteAddress + ":" + RemotePort);
                                    throw new xNetworkOverPacketException();
                                }
                            }


                            // This local RecvBytes hides the byte-counter field of the same name.
                            // Unencrypted data is passed straight from RecvBuffer, while decrypted
                            // data comes in a new array whose length replaces Size16.
                            byte[] RecvBytes = RecvBuffer;
                            if (Encrypted)
                            {
                                try
                                {
                                    RecvBytes = xCryptogram.Decrypt(RecvBuffer, DataIV, DataKey, Size16, 0);
                                }
                                catch (Exception e)
                                {
                                    // On a decryption failure, the current key's hex form is
                                    // logged and the exception is rethrown, which leaves the loop
                                    // and keeps later queued buffers for a later call.
                                    Error(DataKeyHex);
                                    throw e;
                                }
                                Size16 = (ushort)RecvBytes.Length;
                            }

                            xBitStream Stream = new xBitStream();
                            Stream.WriteBytes(RecvBytes, 0, Size16);
                            Stream.Reset();

                            // OnRecv runs on whichever thread called UpdateRecv: RecvSocket's
                            // thread for a client, or OnUpdate's caller for a server.
                            OnRecv(this, Stream);
                        }
                    }
                }
            }
        }
        #endregion

        //-----------------------------------------------------------------------------
        // Application Daemon
        //-----------------------------------------------------------------------------
        #region Application Daemon

        //-----------------------------------------------------------------------------
        // OnLogout
        //-----------------------------------------------------------------------------
        public xOnLogout OnLogout;

        //-----------------------------------------------------------------------------
        // GetNetClassAttribute, GetNetAttribute
        //-----------------------------------------------------------------------------
        public static NETCLASSAttribute GetNetClassAttribute(System.Reflection.MemberInfo member)
        {
            // Returns the first attribute of the requested type, inherited ones included, or null
            // when there is none. The three methods below follow the same pattern for their own
            // attribute types.
            object[] attributeArray = member.GetCustomAttributes(true);
            foreach (object attribute in attributeArray)
            {
                if (attribute is NETCLASSAttribute) return (NETCLASSAttribute)attribute;
            }
            return null;
        }
        public static NETAttribute GetNetAttribute(System.Reflection.MemberInfo member)
        {
            object[] attributeArray = member.GetCustomAttributes(true);
            foreach (object attribute in attributeArray)
            {
                if (attribute is NETAttribute) return (NETAttribute)attribute;
            }
            return null;
        }
        public static HOSTAttribute GetHostAttribute(System.Reflection.MemberInfo member)
        {
            object[] attributeArray = member.GetCustomAttributes(true);
            foreach (object attribute in attributeArray)
            {
                if (attribute is HOSTAttribute) return (HOSTAttribute)attribute;
            }
            return null;
        }
        public static GUESTAttribute GetGuestAttribute(System.Reflection.MemberInfo member)
        {
            object[] attributeArray = member.GetCustomAttributes(true);
            foreach (object attribute in attributeArray)
            {
                if (attribute is GUESTAttribute) return (GUESTAttribute)attribute;
            }
            return null;
        }

        //-----------------------------------------------------------------------------
        // Session Manage.
        //-----------------------------------------------------------------------------
        public xSession Session;
        #endregion

        //-----------------------------------------------------------------------------
        // NetInterface
        //-----------------------------------------------------------------------------
        #region NetInterface

        //-----------------------------------------------------------------------------
        // SendPing
        //-----------------------------------------------------------------------------
        protected void SendPing()
        {
            // Start is called with the current time before the unencrypted PING is buffered;
            // OnUpdate compares Ping.data.StartTime with Ping.data.UpdateFreq to time the next
            // ping.
            xBitStream Stream = new xBitStream();
            xPacket.WriteOrder(Stream, xPacket.eOrder.PING);
            Ping.data.Start(xTime.Now());
            Send(Stream, false);
        }
        public void ResponsePing()
        {
            // The same PING order as SendPing, but without starting the stopwatch.
            xBitStream Stream = new xBitStream();
            xPacket.WriteOrder(Stream, xPacket.eOrder.PING);
            Send(Stream, false);
        }
        public void SendEcho(string Message)
        {
            // The ECHO order followed by the message string, sent unencrypted.
            xBitStream Stream = new xBitStream();
            xPacket.WriteOrder(Stream, xPacket.eOrder.ECHO);
            Stream.WriteString(Message);
            Send(Stream, false);
        }
        public void Login(ulong AccountID, String SessionID)
        {
            // The new session replaces any earlier one. AccountID is stored through the session's
            // indexer, which this class's own indexer reads first.
            Session = new xSession(SessionID, this);
            Session["AccountID"] = AccountID;
            SetDataCryptogramKey(SessionID);
        }
        #endregion
    }
}
