/*
 * Scene singleton holding the element names used to build and read SOAP messages; the first
 * instance to wake becomes xSoapManager.I and later ones leave it unchanged.
 */
namespace Velvero {
    using UnityEngine;

    public class xSoapManager : xMonoBehaviour {
        public static xSoapManager I;
        public xSoapNamespace Namespace;

        protected override void Awake() {
            if (xSoapManager.I == null) {
                xSoapManager.I = this;
            }
            base.Awake();
        }
    }

    [System.Serializable]
    public class xSoapNamespace {
        [Tooltip("송신 데이터")]
        public string Request = "msg";
        [Tooltip("수신데이터 루트")]
        public string Response = "ns:return";
        [Tooltip("수신 시간 (서버시간)")]
        public string ResponseTime = "Time";
        [Tooltip("결과 코드")]
        public string ResultCode = "Error";
    }
}
