/*
 * Stores per-account settings in Unity PlayerPrefs as AES-encrypted strings and reads them back as
 * typed values. Every typed getter and setter goes through Load or Save. Both build the same pref
 * key from the device identifier, the account and the key, and derive the AES key from it with
 * xSecretManager.EncryptMD5String. Getters convert the decrypted text with xConvert; vectors and
 * quaternions are instead split on commas and parsed in the invariant culture. Save and Load catch
 * every exception, so a failure shows up only as a false return or a null string.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Velvero
{
    public class xLocalData : xMonoBehaviour
    {
        #region Get
        /// <summary>
        /// Returns the decrypted text unchanged, or null when the entry is missing or cannot be
        /// decrypted, because nothing stands between the caller and Load.
        /// </summary>
        public static string GetString(string AccountIdx, string Key)
        {
            return Load(AccountIdx, Key);
        }

        public static bool GetBoolean(string AccountIdx, string Key)
        {
            return xConvert.ToBoolean(Load(AccountIdx, Key), false);
        }

        public static int GetInt(string AccountIdx, string Key)
        {
            return xConvert.ToInt32(Load(AccountIdx, Key), 0);
        }

        public static long GetLong(string AccountIdx, string Key)
        {
            return xConvert.ToInt64(Load(AccountIdx, Key), 0L);
        }

        public static float GetFloat(string AccountIdx, string Key)
        {
            return xConvert.ToSingle(Load(AccountIdx, Key), 0f);
        }

        public static double GetDouble(string AccountIdx, string Key)
        {
            return xConvert.ToDouble(Load(AccountIdx, Key), 0d);
        }

        public static DateTime GetDateTime(string AccountIdx, string Key)
        {
            return xConvert.ToDateTime(Load(AccountIdx, Key), new DateTime());
        }

        public static Vector2 GetVector2(string AccountIdx, string Key)
        {
            // The stored text must contain at least as many comma-separated parts as the type has
            // components. A missing entry reads as zeros.
            string[] v = (Load(AccountIdx, Key) ?? "0,0,0,0").Split(',');
            // Extra parts are ignored, so text written by SetVector3 or SetVector4 also reads
            // here, keeping only x and y.
            return new Vector2(ToSingle(v[0]), ToSingle(v[1]));
        }

        public static Vector3 GetVector3(string AccountIdx, string Key)
        {
            string[] v = (Load(AccountIdx, Key) ?? "0,0,0,0").Split(',');
            return new Vector3(ToSingle(v[0]), ToSingle(v[1]), ToSingle(v[2]));
        }

        public static Vector4 GetVector4(string AccountIdx, string Key)
        {
            string[] v = (Load(AccountIdx, Key) ?? "0,0,0,0").Split(',');
            return new Vector4(ToSingle(v[0]), ToSingle(v[1]), ToSingle(v[2]), ToSingle(v[3]));
        }

        /// <summary>
        /// A missing entry gives a quaternion of four zeros rather than the identity rotation,
        /// because the fallback text parses to x = y = z = w = 0.
        /// </summary>
        public static Quaternion GetQuaternion(string AccountIdx, string Key)
        {
            string[] v = (Load(AccountIdx, Key) ?? "0,0,0,0").Split(',');
            return new Quaternion(ToSingle(v[0]), ToSingle(v[1]), ToSingle(v[2]), ToSingle(v[3]));
        }

        // Vector parts are read in the invariant culture they are written in; an unreadable part is 0.
        private static float ToSingle(string Value)
        {
            float Result;
            // float.TryParse also returns false for null, so a null part becomes 0 instead of
            // throwing; commas never reach here because the text was already split on them.
            return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out Result) ? Result : 0f;
        }
        #endregion Get

        #region Set
        /// <summary>
        /// Returns Save's result, so true means only that the value was encrypted and handed to
        /// PlayerPrefs without an exception.
        /// </summary>
        public static bool SetString(string AccountIdx, string Key, string Value)
        {
            return Save(AccountIdx, Key, Value);
        }

        public static bool SetBoolean(string AccountIdx, string Key, bool Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetInt(string AccountIdx, string Key, int Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetLong(string AccountIdx, string Key, long Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetFloat(string AccountIdx, string Key, float Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetDouble(string AccountIdx, string Key, double Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetDateTime(string AccountIdx, string Key, DateTime Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(Value));
        }

        public static bool SetVector2(string AccountIdx, string Key, Vector2 Value)
        {
            // Vectors are stored as comma-joined floats in the invariant culture's number format, so
            // a comma decimal separator cannot split a component.
            return Save(AccountIdx, Key, xConvert.ToString(Value.x.ToString(CultureInfo.InvariantCulture) + "," + Value.y.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool SetVector3(string AccountIdx, string Key, Vector3 Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", Value.x, Value.y, Value.z)));
        }

        public static bool SetVector4(string AccountIdx, string Key, Vector4 Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Value.x, Value.y, Value.z, Value.w)));
        }

        public static bool SetQuaternion(string AccountIdx, string Key, Quaternion Value)
        {
            return Save(AccountIdx, Key, xConvert.ToString(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Value.x, Value.y, Value.z, Value.w)));
        }
        #endregion Set

        /// <summary>
        /// Load must rebuild exactly the same pref key and secret as this method; changing how
        /// either is formed in one method but not the other makes every stored entry unreadable.
        /// </summary>
        public static bool Save(string AccountIdx, string Key, string Value)
        {
            try
            {
                // The key joins the device id, account and key, so a value is read back only on
                // the same device for the same account.
                string prefKey = SystemInfo.deviceUniqueIdentifier + AccountIdx + Key;
                string EncryptedARKey = "";
                // The AES key is derived from the pref key itself, so each entry is encrypted
                // under its own key.
                string secretKey = xSecretManager.EncryptMD5String(prefKey);
                xSecretManager secu = new xSecretManager();
                EncryptedARKey = secu.EncryptAES(Value, secretKey);
                // PlayerPrefs.SetString overwrites any earlier value under the same pref key, so
                // saving again replaces the old entry.
                PlayerPrefs.SetString(prefKey, EncryptedARKey);
                return true;
            }
            catch { }
            // Any exception from encryption or from PlayerPrefs is swallowed and reported only as
            // false.
            return false;
        }

        public static string Load(string AccountIdx, string Key)
        {
            try
            {
                string prefKey = SystemInfo.deviceUniqueIdentifier + AccountIdx + Key;
                // PlayerPrefs.GetString returns an empty string when the key is absent, which the
                // check below catches before any decryption is tried.
                string EncryptedARKey = PlayerPrefs.GetString(prefKey);
                // A missing entry returns null, and the numeric getters turn it into their
                // defaults.
                if (string.IsNullOrEmpty(EncryptedARKey)) return null;
                string secretKey = xSecretManager.EncryptMD5String(prefKey);
                xSecretManager secu = new xSecretManager();
                // The secret is derived from the same pref key Save used, so this reverses Save's
                // encryption for the same device, account and key.
                return secu.DecryptAES(EncryptedARKey, secretKey);
            }
            catch { }
            // Reached when decryption or PlayerPrefs throws; callers cannot tell this apart from a
            // missing entry, since both give null.
            return null;
        }
    }
}
