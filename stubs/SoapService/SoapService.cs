// Stand-in for the game's SOAP web service (the server side of xUnityHttpConnection and
// xRemoteMethod): an HTTP server on 127.0.0.1 that takes POST /{Service}/services/{Controller}?wsdl,
// decodes the request XML by its header as xRemoteMethod.GetRequestXML encodes it, and answers the
// document xRemoteMethod.OnRecv reads, computed from the request: the method element with
// Error='0', Time and every request parameter, and one item per request item, encoded at the
// request's level (an RSA request, decrypted with the private key, is answered plain).
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Velvero;

namespace Stubs
{
    public sealed class SoapService : IDisposable
    {
        private HttpListener Listener = new HttpListener();
        private readonly xSecretManager Secret = new xSecretManager();
        private readonly xSoapNamespace Names = new xSoapNamespace();
        private Thread Worker;

        /// <summary>AES key (the client's xSecretManager.SecretKey) and the AuthKey the client puts after the S128/ header.
        /// Port 0 picks a free port when started (see Port).</summary>
        public SoapService(int Port, string SecretKey, string AuthKey)
        {
            Secret.SecretKey = SecretKey;
            this.AuthKey = AuthKey ?? "";
            this.Port = Port;
        }

        public int Port { get; private set; }
        /// <summary>The AES key: the client draws a new one when it wakes, so it may be set once it has.</summary>
        public string SecretKey { set { lock (Secret) Secret.SecretKey = value; } }

        public string AuthKey { get; set; }
        /// <summary>The RSA private key of the pair whose public key the client holds (xSecretManager.GenerateRSAKeys makes both).</summary>
        public string PrivateKey { set { lock (Secret) Secret.PrivateKey = value; } }
        /// <summary>The AppIdx the client puts after the R128/ header, as its connection formats it.</summary>
        public string AppIdx { get; set; } = "";
        public int Served { get; private set; }
        /// <summary>Header of the last request's payload: "" (plain XML), S064/, S128/ or R128/.</summary>
        public string LastLevel { get; private set; }

        public void Start()
        {
            // A free port picked for port 0 may be taken before the listener binds it: then pick another.
            for (int Tries = 0; ; Tries++)
            {
                int Try = Port;
                if (Try == 0)
                {
                    var Probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                    Probe.Start();
                    Try = ((IPEndPoint)Probe.LocalEndpoint).Port;
                    Probe.Stop();
                }
                Listener = new HttpListener();
                Listener.Prefixes.Add("http://127.0.0.1:" + Try + "/");
                try { Listener.Start(); Port = Try; break; }
                catch (HttpListenerException) when (Port == 0 && Tries < 10) { }
            }
            Worker = new Thread(Loop) { IsBackground = true };
            Worker.Start();
        }

        public void Stop()
        {
            if (Listener.IsListening) Listener.Stop();
            Listener.Close();
        }

        public void Dispose() { Stop(); }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext Context;
                try { Context = Listener.GetContext(); }
                catch { return; }
                try { Answer(Context); }
                catch (Exception e)
                {
                    Context.Response.StatusCode = 500;
                    Write(Context.Response, e.Message, "text/plain");
                }
            }
        }

        private void Answer(HttpListenerContext Context)
        {
            string[] Path = Context.Request.Url.AbsolutePath.Trim('/').Split('/');
            if (Context.Request.HttpMethod != "POST" || Path.Length != 3 || Path[1] != "services" || Context.Request.Url.Query != "?wsdl")
            {
                Context.Response.StatusCode = 404;
                Write(Context.Response, "not found", "text/plain");
                return;
            }

            string Body;
            using (var Reader = new StreamReader(Context.Request.InputStream, Encoding.UTF8)) Body = Reader.ReadToEnd();

            // The SOAP body holds <{Method} xmlns="{service namespace}"><msg>payload</msg></{Method}>.
            var Envelope = new XmlDocument { XmlResolver = null };
            Envelope.LoadXml(Body);
            XmlElement SoapBody = (XmlElement)Envelope.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0];
            XmlElement MethodElement = FirstElement(SoapBody);
            XmlElement Msg = (XmlElement)MethodElement.GetElementsByTagName(Names.Request, MethodElement.NamespaceURI)[0];
            string Payload = Msg.InnerText;

            // Decode by header, as GetRequestXML encoded it.
            string Level = "";
            string RequestXml = Payload;
            if (Payload.StartsWith(xSecretHeader.SECRET_HAEDER_BASE64))
            {
                Level = xSecretHeader.SECRET_HAEDER_BASE64;
                RequestXml = xSecretManager.DecryptBase64(Payload.Substring(Level.Length));
            }
            else if (Payload.StartsWith(xSecretHeader.SECRET_HAEDER_AES))
            {
                Level = xSecretHeader.SECRET_HAEDER_AES;
                string Cipher = Payload.Substring(Level.Length);
                if (AuthKey.Length > 0 && Cipher.StartsWith(AuthKey)) Cipher = Cipher.Substring(AuthKey.Length);
                lock (Secret) RequestXml = Secret.DecryptAES(Cipher);
            }
            else if (Payload.StartsWith(xSecretHeader.SECRET_HAEDER_RSA))
            {
                // R128/ + AppIdx + the RSA cipher. The reply goes back plain: OnRecv decrypts no RSA reply.
                Level = xSecretHeader.SECRET_HAEDER_RSA;
                string Cipher = Payload.Substring(Level.Length);
                if (AppIdx.Length > 0 && Cipher.StartsWith(AppIdx)) Cipher = Cipher.Substring(AppIdx.Length);
                lock (Secret) RequestXml = Secret.DecryptRSA(Cipher);
            }

            var Request = new XmlDocument { XmlResolver = null };
            Request.LoadXml(RequestXml);
            XmlElement In = Request.DocumentElement;
            if (In.Name != MethodElement.LocalName) throw new InvalidDataException("method " + In.Name + " != " + MethodElement.LocalName);

            // The reply: the request's parameters, its items each with their index, Error and Time.
            var Reply = new XmlDocument();
            XmlElement Out = Reply.CreateElement(In.Name);
            Out.SetAttribute(Names.ResultCode, "0");
            Out.SetAttribute(Names.ResponseTime, xSecretManager.EscapeURL(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")));
            foreach (XmlAttribute Attr in In.Attributes) Out.SetAttribute(Attr.Name, xSecretManager.EscapeURL(xSecretManager.UnescapeURL(Attr.Value)));
            int Index = 0;
            foreach (XmlNode Node in In.ChildNodes)
            {
                if (Node is not XmlElement Item) continue;
                XmlElement OutItem = Reply.CreateElement(Item.Name);
                foreach (XmlAttribute Attr in Item.Attributes) OutItem.SetAttribute(Attr.Name, xSecretManager.EscapeURL(xSecretManager.UnescapeURL(Attr.Value)));
                OutItem.SetAttribute("Index", (Index++).ToString());
                Out.AppendChild(OutItem);
            }
            Reply.AppendChild(Out);
            string ReplyXml = Reply.OuterXml;

            string Encoded;
            if (Level == xSecretHeader.SECRET_HAEDER_BASE64) Encoded = Level + xSecretManager.EncryptBase64(ReplyXml);
            else if (Level == xSecretHeader.SECRET_HAEDER_AES) { lock (Secret) Encoded = Level + Secret.EncryptAES(ReplyXml); }
            else Encoded = ReplyXml;

            // Response is "ns:return": the prefix is bound to the service namespace.
            string[] ReturnName = Names.Response.Split(':');
            var Sb = new StringBuilder();
            Sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            Sb.Append("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>");
            Sb.Append("<").Append(ReturnName[0]).Append(":").Append(In.Name).Append("Response xmlns:").Append(ReturnName[0]).Append("=\"").Append(SecurityElement.Escape(MethodElement.NamespaceURI)).Append("\">");
            Sb.Append("<").Append(Names.Response).Append(">").Append(SecurityElement.Escape(Encoded)).Append("</").Append(Names.Response).Append(">");
            Sb.Append("</").Append(ReturnName[0]).Append(":").Append(In.Name).Append("Response>");
            Sb.Append("</soapenv:Body></soapenv:Envelope>");
            Served++;
            LastLevel = Level;
            Write(Context.Response, Sb.ToString(), "text/xml; charset=utf-8");
        }

        private static XmlElement FirstElement(XmlNode Parent)
        {
            foreach (XmlNode Node in Parent.ChildNodes) if (Node is XmlElement Element) return Element;
            throw new InvalidDataException("no element under " + Parent.Name);
        }

        private static void Write(HttpListenerResponse Response, string Text, string ContentType)
        {
            byte[] Data = Encoding.UTF8.GetBytes(Text);
            Response.ContentType = ContentType;
            Response.ContentLength64 = Data.Length;
            Response.OutputStream.Write(Data, 0, Data.Length);
            Response.Close();
        }
    }
}
