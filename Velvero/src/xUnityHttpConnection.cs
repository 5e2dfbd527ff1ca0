/*
 * Unity component that owns one HTTP endpoint and turns an xRemoteMethod into a posted request.
 * Awake picks the host from Hosts by HostID, sets the XML content type header and gives
 * SecretManager a fresh random 16-letter key, so Awake has to run before Request. Request wraps
 * the method's request XML in a SOAP envelope whose element name comes from xSoapManager.I, which
 * therefore has to exist first.
 */
namespace Velvero {

    using System.Text;

    using UnityEngine;
    using System.Collections.Generic;

    public class xUnityHttpConnection : xMonoBehaviour {
        public enum eWWWProtocol
        {
            HTTP,
            HTTPS,
        };

        public enum eDataProtocol
        {
            SIMPLE,
            XML,
            JSON,
            SOAP,
        };

        public eWWWProtocol WWWProtocal = eWWWProtocol.HTTP;
        public eDataProtocol DataProtocol = eDataProtocol.SOAP;
         
        public int HostID = 0;
        public List<xStringKeyPair> Hosts = new List<xStringKeyPair>();

        [xReadOnly]
        [Tooltip("접속 URL 주소")]
        public string _ConnectURL;

        [Tooltip("앱 IDX(28자리) : 네트워크 패킷용 앱 구분코드\n- 패킷 해더에 사용될때 자리수를 동일하게 하기 위해서 28자리로 고정된 문자열로 변환된다.")]
        public string _AppIdx;

        public xXorString _AuthKey;
        public xSecretManager SecretManager;
        private xStringTable Headers;

        public string ConnectURL { get { return _ConnectURL; } set { _ConnectURL = value; } }
        /// <summary>
        /// The value goes through xConvert.ToUInt64 and is left-padded with zeros to 28 digits,
        /// e.g. "123" becomes 25 zeros followed by 123.
        /// </summary>
        public string AppIdx { get { return _AppIdx; } set { _AppIdx = string.Format("{0:D28}", xConvert.ToUInt64(value)); } }

        public string SecretKey { 
            get { return SecretManager.SecretKey; }
            set { SecretManager.SecretKey = value; }
        }
        public string PublicKey {
            get { return SecretManager.PublicKey; }
            set { SecretManager.PublicKey = value; }
        }

        public string AuthKey {
            get { return _AuthKey; }
            set { _AuthKey = value; }
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor; it leaves a single
        /// local host entry at index 0.
        /// </summary>
        protected virtual void Reset() {
            this.HostID = 0;
            this.Hosts = new List<xStringKeyPair>();
            this.Hosts.Add(new xStringKeyPair("LocalHost", "127.0.0.1:8080"));
        }

        protected override void Awake() {
            base.Awake();

            // HostID has to index an existing Hosts entry, otherwise the list indexer throws here.
            this.ConnectURL = this.Hosts[this.HostID].Value;
            this.Headers = new xStringTable();
            this.Headers["Content-Type"] = "text/xml;";

            if(this.SecretManager == null){
                Error("SecretManager==null");
                Application.Quit();
                return;
            }

            // Each Awake replaces any serialized key, so the AES key differs on every start.
            this.SecretKey = xSecretManager.RandomString(16);
        }

        public WWW Request(xRemoteMethod Method){
            string URL = Method.RequestURL;
            Log(xDebug.eLogLevel.DebugNormal, "[REQUEST.URL : " + xUnityTag.FontColor(URL, xHTMLColor.Magenta)+"]");

            switch(this.DataProtocol){
                case eDataProtocol.SOAP:
                    xSoapObject Soap = new xSoapObject(Method.ServiceNamepace,Method.Name);
                    Soap.AddProperty(xSoapManager.I.Namespace.Request, Method.GetRequestXML());

                    string Data = Soap.ToSoapString();
                    Log(xDebug.eLogLevel.DebugLow, "[REQUEST.SOAP : ", xUnityTag.FontColor(Data, xHTMLColor.Grey)+"]");

                    // Passing a body makes WWW send a POST with these headers.
                    return new WWW(URL, Encoding.UTF8.GetBytes(Data), this.Headers);
            }

            // Protocols other than SOAP produce no request and return null.
            return null;
        }
    }
}
