/*
 * Sends HTTP/1.1 requests over a plain TcpClient and returns the reply body as a string. URLDivide
 * splits an address into host, port and path, ToHttpParams and MakeRequestData form-encode the
 * parameters, and MakeHttpRequestData writes the request text. Request sends it and reads until
 * the server closes; RequestAsync sends it and leaves reading to OnRecv, which raises EventRecv,
 * while RequestUnity3D waits on RecvData as a coroutine. Both paths cut the reply at the first
 * blank line and join chunked bodies with JoinChunks. The async fields hold one request at a time.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.Net.Sockets;

/// <summary>
/// 비동기/동기로 Http 요청을 한다
/// </summary>
namespace Velvero
{
    public class xWebRequest : xEntity
    {
        // DOWNLOAD BUFFER 크기
        private const int MAX_PACKET_SIZE = 8196;

        // 수신 타임아웃
        private const int RECV_TIMEOUT = 1000 * 60;

        // EventRecv 에서 사용할 바이트버퍼
        private byte[] RecvBuffer = new byte[MAX_PACKET_SIZE];

        // 서버 연결 정보
        private TcpClient TcpClient;

        // 분리된 수신 데이터
        private string[] RecvData;

        /// <summary>
        /// Writes one error line as "time|position &gt; messages", with the GMT time, the position
        /// from xDebug.CallFunctionPos and the joined messages.
        /// </summary>
        private static void Error(params string[] Message)
        {
            UnityEngine.Debug.LogError(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), xDebug.CallFunctionPos(2, false), xObject.ValueToString(Message)));
        }

        // ======================
        // HTTP 요청 해석
        // ======================
        public static bool URLDivide(string Address, out string Host, out ushort Port, out string Uri)
        {
            Host = "";
            Port = 0;
            Uri = "";
            if(Address.IndexOf('/') <= 0)
            {
                return false;
            }
            string[] UrlSplit = Address.Split('/');
            int i = 2; //skip-http(0)
            if(UrlSplit.Length < i)
            {
                return false;
            }
            
            if(UrlSplit[i].IndexOf(':') > 0)
            {
                string[] HostPort = UrlSplit[i].Split(':');
                Host = HostPort[0];
                // A non-numeric port, or one above 65535, makes ushort.Parse throw; the Request,
                // RequestAsync and RequestUnity3D wrappers that take an address catch it.
                Port = ushort.Parse(HostPort[1]);
            }
            else
            {
                Host = UrlSplit[i];
                // An address with no port gives 80.
                Port = 80;
            }

            
            StringBuilder Builder = new StringBuilder();
            // skip html host
            ++i;
            for(; i<UrlSplit.Length; ++i)
            {
                Builder.Append('/');
                Builder.Append(UrlSplit[i]);
            }
            Uri = Builder.ToString();
            return true;
        }

        public static string RemoveHtmlTag(string HTMLDoc)
        {
            // The result is never longer than the input, so a buffer of the input's length is
            // enough.
            char[] Buffer = new char[HTMLDoc.Length];
            int Index = 0;
            bool InTag = false;

            for(int i=0; i<HTMLDoc.Length; ++i)
            {
                char Input = HTMLDoc[i];
                // The brackets themselves are dropped, and a '<' with no closing '>' drops the
                // rest of the text; "<b>Hi</b> x" becomes "Hi x".
                if(Input == '<')
                {
                    InTag = true;
                    continue;
                }
                if(Input == '>')
                {
                    InTag = false;
                    continue;
                }
                if(InTag == false)
                {
                    Buffer[Index] = Input;
                    ++Index;
                }
            }
            return new string(Buffer, 0, Index);
        }

        // ======================
        // Http POST 문자열 생성
        // ======================
        public static string ToHttpParams(NameValueCollection Params)
        {
            int PCounter = 0;
            StringBuilder Builder = new StringBuilder();
            // Enumerating a NameValueCollection yields its keys, and the indexer returns a key's
            // several values comma-joined.
            foreach(string PName in Params)
            {
                if(PCounter > 0)
                {
                    Builder.Append('&');
                }
                // Each %20 becomes '+', as form encoding writes spaces: a key "a b" with value
                // "c&d" becomes "a+b=c%26d".
                Builder.Append(Uri.EscapeDataString(PName).Replace("%20", "+"));
                Builder.Append('=');
                Builder.Append(Uri.EscapeDataString(Params[PName]).Replace("%20", "+"));
                ++PCounter;
            }
            return Builder.ToString();
        }

        public static string MakeRequestData(string Host, ushort Port, string Method, string Uri, NameValueCollection Params, xStringTable ChangeHeaders = null)
        {
            return MakeHttpRequestData(Host, Port, Method, Uri, ToHttpParams(Params), ChangeHeaders);
        }

        /// <summary>
        /// Escapes an already joined string, so "name=a b&amp;x=1" becomes "name=a+b&amp;x=1". A
        /// literal '&amp;' or '=' inside a value cannot be told apart from a separator. A '+' in
        /// the input is escaped as %2B rather than read as a space.
        /// </summary>
        public static string MakeRequestData(string Host, ushort Port, string Method, string Uri, string Params, xStringTable ChangeHeaders = null)
        {
            // Params is already formed, so its '&' and '=' separators stay as they are.
            return MakeHttpRequestData(Host, Port, Method, Uri, System.Uri.EscapeDataString(Params).Replace("%20", "+").Replace("%26", "&").Replace("%3D", "="), ChangeHeaders);
        }

        protected static string MakeHttpRequestData(string Host, ushort Port, string Method, string Uri, string Params, xStringTable ChangeHeaders = null)
        {
            // These are defaults that ChangeHeaders can replace or add to; the GET branch writes
            // its own fixed headers and does not use them.
            xStringTable Headers = new xStringTable();
            Headers["Accept"] = "*/*";
            Headers["Content-type"] = "application/x-www-form-urlencoded";

            if(ChangeHeaders != null)
            {
                foreach(KeyValuePair<string, string> kx in ChangeHeaders)
                {
                    Headers[kx.Key] = kx.Value;
                }
            }

            StringBuilder Builder = new StringBuilder();
            // Method must be exactly "POST" or "GET"; any other text, lower case included, gives
            // null.
            if(Method == "POST")
            {
                Builder.Append(Method);
                Builder.Append(' ');
                Builder.Append(Uri);
                Builder.Append(" HTTP/1.1\r\nHost: ");
                Builder.Append(Host);
                if(Port != 80)
                {
                    Builder.Append(':');
                    Builder.Append(Port);
                }

                foreach(KeyValuePair<string, string> kx in Headers)
                {
                    Builder.Append("\r\n").Append(kx.Key).Append(": ").Append(kx.Value);
                }

                // Content-Length counts characters, which equals the byte count because
                // form-encoded Params are plain ASCII.
                Builder.Append("\r\n").Append("Content-Length").Append(": ").Append(Params.Length);
                // Connection: close makes the server end the connection after replying, which is
                // how both readers know the reply is complete.
                Builder.Append("\r\n").Append("Connection").Append(": ").Append("close");

                Builder.Append("\r\n");
                Builder.Append("\r\n");
                Builder.Append(Params);
            }
            else if(Method == "GET")
            {
                Builder.Append(Method);
                Builder.Append(' ');
                Builder.Append(Uri);
                // Params go after '?' even when empty, leaving "path?".
                Builder.Append('?');
                Builder.Append(Params);
                Builder.Append(" HTTP/1.1\r\nHost: ");
                Builder.Append(Host);
                if(Port != 80)
                {
                    Builder.Append(':');
                    Builder.Append(Port);
                }
                Builder.Append("\r\nAccept: */*\r\nConnection: close\r\n\r\n");
            }
            else
            {
                return null;
            }
            return Builder.ToString();
        }

        // =================================================================
        // 동기식 요청, Request 함수가 리턴되면 Http 서버가 응답을 보낸것이므로 Decode만 처리하면 된다.
        // =================================================================
        public static string Request(string Address, string Method, NameValueCollection Params, xStringTable ChangeHeaders = null)
        {
            // Returns null when the address cannot be split and "" when building or sending
            // throws, so callers can tell a bad address from a failed request.
            try
            {
                string Host;
                ushort Port;
                string Uri;
                if(URLDivide(Address, out Host, out Port, out Uri) == false)
                {
                    return null;
                }
                return Request(Host, Port, Method, Uri, Params, ChangeHeaders);
            }
            catch{}
            
            return "";
        }

        public static string Request(string Address, string Method, string Params, xStringTable ChangeHeaders = null)
        {
            // Gives the same null and "" results as the overload above.
            try
            {
                string Host;
                ushort Port;
                string Uri;
                if(URLDivide(Address, out Host, out Port, out Uri) == false)
                {
                    return null;
                }
                return Request(Host, Port, Method, Uri, Params, ChangeHeaders);
            }
            catch{}
            
            return "";
        }

        public static string Request(string Host, ushort Port, string Method, string Uri, NameValueCollection Params, xStringTable ChangeHeaders = null)
        {
            // Nothing is caught here: HttpRequest handles network errors itself, but an exception
            // from building the request reaches the caller.
            return HttpRequest(Host, Port, Method, MakeRequestData(Host, Port, Method, Uri, Params, ChangeHeaders));
        }

        public static string Request(string Host, ushort Port, string Method, string Uri, string Params, xStringTable ChangeHeaders = null)
        {
            return HttpRequest(Host, Port, Method, MakeRequestData(Host, Port, Method, Uri, Params, ChangeHeaders));
        }

        protected static string HttpRequest(string Host, ushort Port, string Method, string HttpData)
        {
            try
            {
                using(TcpClient TcpClient = new TcpClient())
                {
                    // Connect, the write and each Read block the calling thread; the ReadTimeout
                    // below makes a single Read fail after 60000 ms, and the outer catch turns
                    // that into "".
                    TcpClient.Connect(Host, Port);
                    NetworkStream ServerStream = TcpClient.GetStream();
                    StreamWriter Writer = new StreamWriter(ServerStream);
                    Writer.Write(HttpData);
                    Writer.Flush();

                    ServerStream.ReadTimeout = RECV_TIMEOUT;
                    byte[] Buffer = new byte[MAX_PACKET_SIZE];
                    // The server closes after its reply (Connection: close), so it is read until then.
                    MemoryStream Recv = new MemoryStream();
                    for(int Size; (Size = ServerStream.Read(Buffer, 0, MAX_PACKET_SIZE)) > 0; ) Recv.Write(Buffer, 0, Size);
                    int StreamSize = (int)Recv.Length;
                    Buffer = Recv.ToArray();
                    ServerStream.Close();
                    TcpClient.Close();

                    // An empty read, a head with no blank line after it, or any exception all give
                    // "". The status line is not checked, so an error page's body is returned like
                    // any other.
                    if(StreamSize <= 0)
                    {
                        return "";
                    }

                    // 대부분의 HTTP 문서는 분리자가 "\r\n\r\n" 4개이다.
                    // Only the first one ends the head; the body may hold more.
                    string[] RecvData = Encoding.UTF8.GetString(Buffer, 0, StreamSize).Split(HeaderSplitor, 2, StringSplitOptions.None);
                    if(RecvData.Length != 2)
                    {
                        return "";
                    }

                    // Chunked 로 끊어서 보내지는 문서인경우 파싱해서 읽어야 한다.
                    if(RecvData[0].Contains("Transfer-Encoding: chunked"))
                    {
                        // Chunked transfer is detected only by this exact header text, matched
                        // case-sensitively.
                        return JoinChunks(RecvData[1]);
                    }
                    return RecvData[1];
                }
            }
            catch
            {
            }
            return "";
        }

        // =================================================================
        // 유니티3D 코루틴 방식
        // =================================================================
        public IEnumerator RequestUnity3D(string Address, string Method, string Params, xStringTable ChangeHeaders = null)
        {
            // RecvData is cleared first so that the loop below waits for this request's reply; if
            // the address or the send fails, the coroutine ends at once with RecvData still null.
            try
            {
                RecvData = null;
                string Host;
                ushort Port;
                string Uri;
                if(URLDivide(Address, out Host, out Port, out Uri) == false)
                {
                    yield break;
                }
                // No callback is passed, so the reply is read from RecvData: its second element is
                // the body, not yet joined if chunked, and an empty array means failure.
                if(RequestAsync(Host, Port, MakeRequestData(Host, Port, Method, Uri, Params, ChangeHeaders), null) == false)
                {
                    yield break;
                }
            }
            catch
            {
                yield break;
            }

            // OnRecv runs as the BeginRead callback outside this coroutine; polling once per frame
            // picks up the RecvData it sets.
            while(RecvData == null)
            {
                // 결과가 수신될때 까지 대기
                yield return 0;
            }
        }

        // =================================================================
        // 비동기식 요청, RequestAsync 함수가 리턴되면 Http 서버에 요청을 보낸 상태이다, OnRecvAsync 함수로 결과를 받아야 한다.
        // =================================================================
        public bool RequestAsync(string Address, string Method, NameValueCollection Params, xHTTPRecv EventRecv, xStringTable ChangeHeaders = null)
        {
            // Returns false for a bad address or any exception; true only means the request was
            // sent, and the reply arrives later through EventRecv.
            try
            {
                string Host;
                ushort Port;
                string Uri;
                if(URLDivide(Address, out Host, out Port, out Uri) == false)
                {
                    return false;
                }
                return RequestAsync(Host, Port, MakeRequestData(Host, Port, Method, Uri, Params, ChangeHeaders), EventRecv);
            }
            catch
            {
            }
            
            return false;
        }
        
        public bool RequestAsync(string Host, ushort Port, string Method, string Uri, NameValueCollection Params, xHTTPRecv EventRecv, xStringTable ChangeHeaders = null)
        {
            return RequestAsync(Host, Port, MakeRequestData(Host, Port, Method, Uri, Params, ChangeHeaders), EventRecv);
        }
        
        public bool RequestAsync(string Host, ushort Port, string Params, xHTTPRecv EventRecv)
        {
            try
            {
                // HttpHeader에 쿼리 스트링까지 생성된 형태의 문자열을 매개변수를 이용한다.
                this.EventRecv = EventRecv;
                // The client and callback go into instance fields that OnRecv reads, so a second
                // call before the first reply replaces the first one's. Connect and the write
                // block the caller; only the reply is read asynchronously.
                TcpClient = new TcpClient();
                TcpClient.Connect(Host, Port);
                NetworkStream ServerStream = TcpClient.GetStream();
                StreamWriter Writer = new StreamWriter(ServerStream);
                Writer.Write(Params);
                Writer.Flush();
                // ReadTimeout applies to the synchronous Read calls in OnRecv, not to BeginRead,
                // so the first block can wait without limit.
                ServerStream.ReadTimeout = RECV_TIMEOUT;
                // 수신 대기
                ServerStream.BeginRead(RecvBuffer, 0, MAX_PACKET_SIZE, OnRecv, null);
                return true;
            }
            catch(Exception Catch)
            {
                // On failure the error is logged and EventRecv is not raised.
                Error(Catch.ToString());
            }
            
            return false;
        }

        protected virtual void OnRecv(IAsyncResult result)
        {
            // Any exception, a closed connection or an empty reply falls through to the end, which
            // reports ""; a received reply returns early after raising EventRecv once.
            try
            {
                // 응답 수신 완료
                if(TcpClient != null && TcpClient.Client != null && TcpClient.Client.Connected)
                {
                    // 수신된 버퍼를 스트링으로 변환한다.
                    NetworkStream ServerStream = TcpClient.GetStream();
                    // The rest of the reply is read until the server closes.
                    MemoryStream Recv = new MemoryStream();
                    // EndRead completes the BeginRead and returns the size already in RecvBuffer;
                    // later Reads reuse that buffer, and each block is copied into Recv before the
                    // next Read overwrites it.
                    for(int Size = ServerStream.EndRead(result); Size > 0; Size = ServerStream.Read(RecvBuffer, 0, MAX_PACKET_SIZE)) Recv.Write(RecvBuffer, 0, Size);
                    int RecvSize = (int)Recv.Length;
					ServerStream.Close();
                    TcpClient.Close();

                    if(RecvSize > 0)
                    {
                        // 수신결과를 HTTP 문서로 변환
                        string RecvBody = Encoding.UTF8.GetString(Recv.ToArray(), 0, RecvSize);
                        // 분리된 수신 데이터
                        RecvData = RecvBody.Split(HeaderSplitor, 2, StringSplitOptions.None);

                        // Chunked 로 끊어서 보내지는 문서인경우 파싱해서 읽어야 한다.
                        if(RecvData.Length != 2)
                        {
                            // No blank line ends the head: an empty reply, as Request gives.
                            if(EventRecv != null)
                            {
                                EventRecv("");
                            }
                        }
                        else if(RecvData[0].Contains("Transfer-Encoding: chunked"))
                        {
                            if(EventRecv != null)
                            {
                                // A malformed chunked body makes JoinChunks throw, and the catch
                                // then reports "" as it does for a failed read.
                                EventRecv(JoinChunks(RecvData[1]));
                            }
                        }
                        else if(EventRecv != null)
                        {
                            EventRecv(RecvData[1]);
                        }
                        // Skips the failure path below, which would overwrite RecvData and raise
                        // EventRecv a second time.
                        return;
                    }
                }
            }
            catch
            {
            }
            
            // Not null, so that RequestUnity3D stops waiting.
            RecvData = new string[0];
            // Raised here with "" on each failure, so a callback hears of errors as well as
            // replies.
            if(EventRecv != null)
            {
                EventRecv("");
            }
        }
        
        /// <summary>
        /// The blank line between head and body, used by both readers.
        /// </summary>
        private static string[] HeaderSplitor = new string[]{"\r\n\r\n"};

        /// <summary>
        /// Only its length, 2, is used: the CRLF that follows each chunk's data.
        /// </summary>
        private static string[] ChunkSplitor = new string[]{"\r\n"};

        // A chunked body is its chunks joined: each is a hex byte count, a line break, that many
        // bytes and a line break; a count of 0 ends it.
        private static string JoinChunks(string Body)
        {
            // Chunk sizes count bytes, so the decoded body is turned back into UTF-8 bytes first.
            // Given "5\r\nhello\r\n0\r\n\r\n", it reads size 5 at Pos 0, copies "hello", moves Pos
            // to 3+5+2=10 and stops at the 0 line.
            byte[] Data = Encoding.UTF8.GetBytes(Body);
            MemoryStream Joined = new MemoryStream();
            int Pos = 0;
            while(true)
            {
                int LineEnd = Array.IndexOf(Data, (byte)'\n', Pos) + 1;
                // Text after ';' is ignored and Trim drops the CRLF; a size line that is not hex,
                // or no line end left, makes this throw.
                int Size = Convert.ToInt32(Encoding.ASCII.GetString(Data, Pos, LineEnd - Pos).Split(';')[0].Trim(), 16);
                if(Size == 0)
                    return Encoding.UTF8.GetString(Joined.ToArray());
                Joined.Write(Data, LineEnd, Size);
                Pos = LineEnd + Size + ChunkSplitor[0].Length;
            }
        }

        /// <summary>
        /// Set by RequestAsync and raised by OnRecv with the body or ""; it can run on the read
        /// callback's thread rather than Unity's main thread.
        /// </summary>
        private event xHTTPRecv EventRecv;
    }
}
