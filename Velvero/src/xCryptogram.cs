using System;
using System.Security.Cryptography;

namespace Velvero
{
/// <summary>
/// Packet cipher of xNetworkConnection: AES-CBC with PKCS7 padding. The IV is 16 bytes and the key
/// 16, 24 or 32 bytes (xNetwork's DataIV and DataKey).
/// </summary>
public class xCryptogram
{
    /// <summary>
    /// Encrypts Count bytes of Data from Offset; the result is padded to whole 16-byte blocks.
    /// </summary>
    public static byte[] Encrypt(byte[] Data, byte[] IV, byte[] Key, int Count, int Offset)
    {
        using (Aes aes = Create(IV, Key))
        using (ICryptoTransform Transform = aes.CreateEncryptor())
        {
            return Transform.TransformFinalBlock(Data, Offset, Count);
        }
    }

    /// <summary>
    /// Decrypts Count bytes of Data from Offset and strips the padding, so the result is shorter
    /// than Count. A wrong key or IV throws CryptographicException.
    /// </summary>
    public static byte[] Decrypt(byte[] Data, byte[] IV, byte[] Key, int Count, int Offset)
    {
        using (Aes aes = Create(IV, Key))
        using (ICryptoTransform Transform = aes.CreateDecryptor())
        {
            return Transform.TransformFinalBlock(Data, Offset, Count);
        }
    }

    static Aes Create(byte[] IV, byte[] Key)
    {
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.IV = IV;
        aes.Key = Key;
        return aes;
    }
}
}
