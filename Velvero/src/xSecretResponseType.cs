namespace Velvero {

    /// <summary>
    /// Encryption of the RESPONSE to a REQUEST, chosen in xRemoteMethod from its SecretLevel
    /// </summary>
    public class xSecretResponseType {
        public const int NORMAL = 0;
        public const int BASE64 = 1;
        public const int AES = 2;
        public const int RSA = 3;
    }
}
