/*
 * Unity component describing one remote service on top of an xUnityHttpConnection. It builds its
 * service URL from the connection's protocol and host plus its own Name, and forwards app, auth
 * and key settings to that connection and its xSecretManager, so services that share one
 * connection see the same values. Connection has to be assigned in the inspector before Awake
 * runs.
 */
namespace Velvero {

    using UnityEngine;

    public sealed class xRemoteService : xMonoBehaviour {
        [xMultiLineText]
        [TooltipAttribute("원격지 서비스")]
        public string Desc;

        public string _Name = "GeLogin";
        public string _Namespace = "http://packet.gelogin.geserver.example";
        public xUnityHttpConnection Connection;

        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// Setting Namespace also renames the GameObject to it, matching what Reset does in the
        /// editor.
        /// </summary>
        public string Namespace { get { return _Namespace; } set { _Namespace = base.name = value; } }
        public string ConnectURL { get { return string.Format("{0}://{1}/{2}/services/", Connection.WWWProtocal.ToString().ToLower(), Connection.ConnectURL, Name); } }

        public string AppIdx {
            get { return Connection.AppIdx; }
            set { Connection.AppIdx = value; }
        }

        public string AuthKey {
            get { return Connection.AuthKey; }
            set { Connection.AuthKey = value; }
        }

        public string PublicKey {
            get { return Connection.SecretManager.PublicKey; }
            set { Connection.SecretManager.PublicKey = value; }
        }

        public int SecretLevel {
            get { return Connection.SecretManager.SecretLevel; }
            set { Connection.SecretManager.SecretLevel = value; }
        }

        void Reset() {
            base.name = this.Namespace;
        }

        protected override void Awake() {
            if(this.Connection == null) {
                // Without a connection every forwarding property would throw, so the component
                // reports the error and quits, skipping base.Awake.
                Error("Connection==null");
                Application.Quit();
                return;
            }
            base.Awake();
        }
    }
}
