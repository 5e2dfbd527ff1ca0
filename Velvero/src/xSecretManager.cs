/*
 * Holds the key material for packet protection and offers AES, RSA, Base64, XML and URL escaping,
 * MD5 and random-string helpers. AES transforms are built lazily from SecretKey through AESModule,
 * Encryptor and Decryptor and then cached; changing SecretKey drops all three, so the next call
 * rebuilds them from the new key. RSA keys are kept as Base64 CSP blobs, with decoded byte copies
 * filled on first read or on assignment, and each RSA call imports them into a fresh provider. The
 * AES and RSA string methods log failures and return a fallback, while the byte-array methods let
 * exceptions escape.
 */
namespace Velvero {
    using System;
    using System.IO;
    using System.Text;
    using System.Security;
    using System.Security.Cryptography;

    using UnityEngine;

    /// <summary>
    /// Prefix strings for each protection kind; they are static fields rather than constants, so
    /// they can be reassigned at run time.
    /// </summary>
    public struct xSecretHeader {
        public static string SECRET_HAEDER_AES = "S128/";
        public static string SECRET_HAEDER_RSA = "R128/";
        public static string SECRET_HAEDER_BASE64 = "S064/";
    }

    /// <summary>
    /// Integer codes for the SecretLevel field, numbered 0 to 4.
    /// </summary>
    public class xSecretLevel {
        public const int SECRET_PARENT = 0;
        public const int SECRET_NONE = 1;
        public const int SECRET_BASE64 = 2;
        public const int SECRET_AES = 3;
        public const int SECRET_RSA = 4;
    }

    [Serializable]
    public class xSecretManager {

        [xConstIntEnum(typeof(xSecretLevel), true)]
        public int _SecretLevel;
        
        /// <summary>
        /// Each new instance starts with its own 16-letter random key, which serialized data or the
        /// SecretKey setter may replace.
        /// </summary>
        public xXorString _SecretKey = (xXorString)RandomString(16);
        public xXorString _PublicKey;
        /// <summary>
        /// Decoded copy of _PublicKey; EncryptRSA reads this field directly, so a key present only
        /// in the serialized string is used once the PublicKey getter or setter has filled it.
        /// </summary>
        private byte[] _PublicKeyBytes;
        public xXorString _PrivateKey;
        private byte[] _PrivateKeyBytes;


        /// <summary>
        /// One MD5 instance shared by every manager and by all the static hash helpers.
        /// </summary>
        static private MD5 _MD5Module;
        private RijndaelManaged _AESModule;
        private ICryptoTransform _Encryptor;
        private ICryptoTransform _Decryptor;
        
        public int SecretLevel {
            get { return _SecretLevel; }
            set { _SecretLevel = value; }
        }


        public string SecretKey {
            get {
                return _SecretKey;
            }
            set{
                _SecretKey = value;
                // Clearing the module and both transforms forces a rebuild from the new key on
                // next use; otherwise the cached transforms would keep using the previous key.
                this.AESModule = null;
                this._Encryptor = null;
                this._Decryptor = null;
            }
        }

        public string PublicKey {
            get{
                // Decodes lazily from the serialized Base64 string; a null field gives an empty
                // string, and a set key is returned re-encoded from the bytes.
                if(_PublicKeyBytes == null && _PublicKey != null){
                    _PublicKeyBytes = Convert.FromBase64String(_PublicKey);
                }
                
                if(_PublicKeyBytes == null){
                    return "";
                }else {
                    return Convert.ToBase64String(_PublicKeyBytes);
                }
            }
            set{
                _PublicKey = value;
                // Decoding happens at assignment, so a value that is not valid Base64 throws here
                // rather than at encryption time.
                _PublicKeyBytes = Convert.FromBase64String(value);
            }
        }

        public string PrivateKey {
            get{
                // Same lazy decode and empty-string fallback as PublicKey, for the blob DecryptRSA
                // imports.
                if(_PrivateKeyBytes == null && _PrivateKey != null){
                    _PrivateKeyBytes = Convert.FromBase64String(_PrivateKey);
                }
                
                if(_PrivateKeyBytes == null){
                    return "";
                } else {
                    return Convert.ToBase64String(_PrivateKeyBytes);
                }
            }
            set{
                _PrivateKey = value;
                _PrivateKeyBytes = Convert.FromBase64String(value);
            }
        }

        static private MD5 MD5Module {
            get {
                // Created on first use; the setter can swap or clear it, and a cleared module is
                // recreated on the next read.
                if (_MD5Module == null) {
                    _MD5Module = MD5.Create();
                }
                return xSecretManager._MD5Module;
            }
            set { xSecretManager._MD5Module = value; }
        }

        private RijndaelManaged AESModule {
            get {
                if (this._AESModule == null) {
                    this._AESModule = this.CreateAESModule(this.SecretKey);
                }
                return this._AESModule;
            }
            set { this._AESModule = value; }
        }

        private ICryptoTransform Encryptor {
            get {
                if (this._Encryptor == null) {
                    this._Encryptor = this.AESModule.CreateEncryptor();
                }
                return this._Encryptor;
            }
            set { this._Encryptor = value; }
        }

        private ICryptoTransform Decryptor {
            get {
                if (this._Decryptor == null) {
                    this._Decryptor = this.AESModule.CreateDecryptor();
                }
                return this._Decryptor;
            }
            set { this._Decryptor = value; }
        }


        #region Method(AES)
        public RijndaelManaged CreateAESModule(string SecretKey) {
            // Key bytes are the UTF-8 form of SecretKey cut or zero-filled to 16, e.g. a 20-letter
            // ASCII key keeps its first 16 bytes and a 16-letter key from RandomString fits
            // exactly. The same 16 bytes serve as key and IV with CBC and PKCS7 padding, so the
            // other side has to derive both the same way.
            byte[] keyBytes = Encoding.UTF8.GetBytes(SecretKey);
            byte[] resultBytes = new byte[16];
            Array.Copy(keyBytes, resultBytes, System.Math.Min(resultBytes.Length, keyBytes.Length));

            RijndaelManaged Module = new RijndaelManaged();
            Module.Mode = CipherMode.CBC;
            Module.Padding = PaddingMode.PKCS7;
            Module.KeySize = 128;
            Module.BlockSize = 128;
            Module.Key = resultBytes;
            Module.IV = resultBytes;

            return Module;
        }

        public byte[] EncryptAES(byte[] Data) {
            // Uses the cached Encryptor, so the output depends on whatever SecretKey is current; a
            // null Data throws.
            return this.Encryptor.TransformFinalBlock(Data, 0, Data.Length);
        }

        public string EncryptAES(string Text) {
            try {
                byte[] UTF8Bytes = Encoding.UTF8.GetBytes(Text);
                // The result is Base64 of the cipher bytes; on any failure the error is logged and
                // the original text comes back unchanged.
                return Convert.ToBase64String(EncryptAES(UTF8Bytes));
            }catch(Exception ex){
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Encrypt Error : "+ex.Message,xHTMLColor.Red));
                return Text;
            }
        }

        public string EncryptAES(string Text, string SecretKey) {
            // The SecretKey setter also clears the module and both transforms, so this re-keys the
            // manager for every later AES call, not only this one.
            this._Encryptor = null;
            this.SecretKey = SecretKey;
            return this.EncryptAES(Text);
        }

        public byte[] DecryptAES(byte[] EncryptedData) {
            return this.Decryptor.TransformFinalBlock(EncryptedData, 0, EncryptedData.Length);
        }

        public string DecryptAES(string EncryptString) {
            try {
                // Expects Base64 produced by EncryptAES with the same key; bad Base64 or bad
                // padding is logged and the input is returned as is.
                return Encoding.UTF8.GetString(DecryptAES(Convert.FromBase64String(EncryptString)));
            }catch(Exception ex){
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Decrypt Error : "+ex.Message,xHTMLColor.Red));
                return EncryptString;
            }
        }

        public string DecryptAES(string EncryptString, string SecretKey) {
            this._Decryptor = null;
            this.SecretKey = SecretKey;
            return this.DecryptAES(EncryptString);
        }
        #endregion


        #region Method(RSA)
        /// <summary>
        /// Creates a fresh RSA key pair at the provider's default size and stores both blobs as
        /// Base64 through the PrivateKey and PublicKey setters, which also fill the decoded byte
        /// fields. Files are written only when a path is given; any failure, including a write
        /// error, is logged and gives false, while keys set before the failure stay in place.
        /// </summary>
        public bool GenerateRSAKeys(string PrivateKeyFile = null, string PublicKeyFile = null) {
            try{
                using (var provider = new RSACryptoServiceProvider()) {
                    PrivateKey = Convert.ToBase64String(provider.ExportCspBlob(true));
                    PublicKey = Convert.ToBase64String(provider.ExportCspBlob(false));

                    if(string.IsNullOrEmpty(PrivateKeyFile) == false)
                        File.WriteAllText(PrivateKeyFile, PrivateKey);

                    if(string.IsNullOrEmpty(PublicKeyFile) == false)
                        File.WriteAllText(PublicKeyFile, PublicKey);
                        return true;
                    }
            } catch(Exception ex){
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("GenerateRSAKeys Error : "+ex.Message,xHTMLColor.Red));
            }
            return false;
        }


        public byte[] EncryptRSA(byte[] Data, bool UseOAEP) {
            using (var provider = new RSACryptoServiceProvider()) {
                // The public blob is imported on every call, so no provider state survives between
                // calls.
                provider.ImportCspBlob(_PublicKeyBytes);
                return provider.Encrypt(Data, UseOAEP);
            }
        }

        public string EncryptRSA(string Text) {
            try {
                byte[] UTF8Bytes = Encoding.UTF8.GetBytes(Text);
                // Passing false selects PKCS#1 v1.5 padding rather than OAEP.
                return Convert.ToBase64String(EncryptRSA(UTF8Bytes,false));
            } catch(Exception ex){
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Encrypt Error : "+ex.Message,xHTMLColor.Red));
                // A failed encryption, e.g. a text longer than one RSA block, never hands back the plain text.
                return null;
            }
        }

        public byte[] DecryptRSA(byte[] Data, bool UseOAEP) {
            using (var provider = new RSACryptoServiceProvider()) {
                // Imports the private blob, which GenerateRSAKeys or the PrivateKey property has
                // to have decoded first.
                provider.ImportCspBlob(_PrivateKeyBytes);
                return provider.Decrypt(Data, UseOAEP);
            }

        }
        public string DecryptRSA(string EncryptString) {
            try{
                return Encoding.UTF8.GetString(DecryptRSA(Convert.FromBase64String(EncryptString),false));
            }catch(Exception ex){
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Decrypt Error : "+ex.Message,xHTMLColor.Red));
                // On failure the input string itself is handed back.
                return EncryptString;
            }
        }
        #endregion



        #region Method(Common)
        /// <summary>
        /// A reversible encoding of the UTF-8 bytes; DecryptBase64 reverses it and throws on input
        /// that is not valid Base64.
        /// </summary>
        static public string EncryptBase64(string Text) {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Text));
        }

        static public string DecryptBase64(string Base64) {
            return Encoding.UTF8.GetString(Convert.FromBase64String(Base64));
        }

        static public string EscapeXML(string Text) {
            if(string.IsNullOrEmpty(Text))
                return Text;

            // Returns the same string when none of the five XML special characters appear;
            // otherwise SecurityElement.Escape replaces each with its entity, e.g. "a<b" becomes
            // "a&lt;b".
            if(Text.IndexOfAny(new char[]{'<', '>', '&', '"', '\''}) < 0)
                return Text;

            return SecurityElement.Escape(Text);
        }

        static public string EscapeURL(string Text) {
            if(string.IsNullOrEmpty(Text))
                return Text;
            // Null or empty input comes back untouched; other text is percent-encoded as UTF-8 by
            // Unity's WWW helper.
            return WWW.EscapeURL(Text, Encoding.UTF8);
        }

        static public string UnescapeURL(string URL) {
            if(string.IsNullOrEmpty(URL))
                return URL;
            return WWW.UnEscapeURL(URL, Encoding.UTF8);
        }
        
        static public string UnescapeXML(string Xml) {
            if(string.IsNullOrEmpty(Xml))
                return Xml;
            // &amp; is replaced last so that an escaped entity survives one pass: "&amp;lt;"
            // becomes "&lt;", not "<".
            return Xml.Replace("&apos;", "'")
                        .Replace("&quot;", "\"")
                        .Replace("&gt;", ">")
                        .Replace("&lt;", "<")
                        .Replace("&amp;", "&");
        }


        static public string EncryptMD5String(string Source) {
            StringBuilder HashString = new StringBuilder();
            // Lowercase hex with two digits per byte, so 32 characters for the 16-byte MD5 digest.
            byte[] HashBytes = MD5Module.ComputeHash(Encoding.UTF8.GetBytes(Source));

            for (int i = 0; i < HashBytes.Length; i++){
                HashString.Append(HashBytes[i].ToString("x2"));
            }

            return HashString.ToString();
        }

        static public bool CompareMD5String(string Source, string Hash) {
            if (StringComparer.OrdinalIgnoreCase.Compare(EncryptMD5String(Source), Hash) == 0) 
                return true;
            
            return false;
        }

        static public string EncryptMD5File(string FileName) {
            // A missing file hashes to the empty string.
            if (File.Exists(FileName) == false) {
                return "";
            }

            using (var stream = File.OpenRead(FileName)){
                // BitConverter gives uppercase hex with dashes, which are stripped; the compare
                // methods ignore case, so string and file hashes match either casing.
                return BitConverter.ToString(MD5Module.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        static public bool CompareMD5File(string FileName, string Hash) {
            if (StringComparer.OrdinalIgnoreCase.Compare(EncryptMD5File(FileName), Hash) == 0) 
                return true;
            
            return false;
        }

        static public string RandomString(int Length) {
            StringBuilder sb = new StringBuilder();
            byte[] randomByte = new byte[1];
            char chOut;
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
                for (int i=0; i<Length; i++) { 
                    do {
                        rng.GetBytes(randomByte);
                    } while (randomByte[0] >= 234);
                    chOut = (char)('A' + randomByte[0] % 26);
                    sb.Append(chOut);
                } 
            }
            return sb.ToString();
        }
        #endregion
    }
}
