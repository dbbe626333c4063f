/*
 * Encrypts and decrypts text with DES in CBC mode with PKCS7 padding through PCLCrypto, and passes
 * ciphertext around as Base64. Each public method checks its input, turns text into UTF-8 bytes
 * (or Base64 back into bytes), and hands off to a private helper. That helper opens the algorithm
 * provider, builds the key and runs the engine. There are two parallel pairs: one derives an
 * 8-byte key from a string, the other uses a caller-supplied byte array as the key.
 */
using PCLCrypto;
using System;
using System.Linq;
using System.Text;

namespace DependNetLib
{
    /// <summary>
    /// All members are static and keep no state, so every call opens a new provider and builds a
    /// new key.
    /// </summary>
    public class DesUtil
    {
        /// <summary>
        /// 使用字符串key DES加密返回Base64字符
        /// </summary>
        /// <param name="encryptString">加密的字符串</param>
        /// <param name="encryptKey">加密的key(capacity>=8)</param>
        /// <returns></returns>
        public static string DesEncrypt(string encryptString,
                                        string encryptKey)
        {
            // Null or empty text or key returns null rather than ciphertext, so callers must check
            // the result before using it.
            if (string.IsNullOrEmpty(encryptString)
                || string.IsNullOrEmpty(encryptKey))
            {
                return null;
            }

            //1.转化为字节
            var inputBytes = System.Text.Encoding.UTF8.GetBytes(encryptString);

            //2.进行DES 加密
            var result = DesEncryptByStrKey(inputBytes, encryptKey);

            //3.返回Base64加密过的字符
            return System.Convert.ToBase64String(result);
        }

        /// <summary>
        /// DES加密返回字节
        /// </summary>
        /// <param name="encryptBytes">加密数据</param>
        /// <param name="encryptKey">加密的key</param>
        /// <returns></returns>
        private static byte[] DesEncryptByStrKey(byte[] encryptBytes, string encryptKey)
        {
            // DesEncrypt cannot trip this guard, because a non-empty string always gives at least
            // one UTF-8 byte; it only matters for direct calls inside the class.
            if (encryptBytes == null || encryptBytes.Length == 0
                || string.IsNullOrEmpty(encryptKey))
            {
                return null;
            }

            //1.生成DES算法提供者和key
            var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.DesCbcPkcs7);
            // The key is cut to its first 8 characters and padded with '*' up to 8: "abc" becomes
            // "abc*****", and "0123456789" becomes "01234567". The count is in characters, so a
            // non-ASCII character adds more than one UTF-8 byte.
            var keyByteArr = System.Text.Encoding.UTF8.GetBytes(encryptKey.Substring(0, Math.Min(encryptKey.Length, 8)).PadRight(8, '*'));
            // PKCS7 always adds at least one padding byte up to the 8-byte block size. So 5
            // plaintext bytes give 8 ciphertext bytes and exactly 8 give 16, which DesEncrypt then
            // turns into 24 Base64 characters.
            var key = provider.CreateSymmetricKey(keyByteArr);

            //2.执行加密
            return WinRTCrypto.CryptographicEngine.Encrypt(key, encryptBytes);
        }

        /// <summary>
        /// 使用字符串key进行解密
        /// </summary>
        /// <param name="decryptString">解密字符串</param>
        /// <param name="decryptKey">解密的key(capacity>=8)</param>
        /// <returns></returns>
        public static string DesDecrypt(string decryptString,
                                        string decryptKey)
        {
            // Non-empty input goes straight to Convert.FromBase64String, which throws on text that
            // is not valid Base64; nothing here catches that.
            if (string.IsNullOrEmpty(decryptString)
                || string.IsNullOrEmpty(decryptKey))
            {
                return null;
            }

            //1.执行Base64解密
            byte[] inputBytes = System.Convert.FromBase64String(decryptString);

            //2.执行DES解密
            var result = DesDecryptByStrKey(inputBytes, decryptKey);

            //3.转字符返回
            return System.Text.Encoding.UTF8.GetString(result, 0, result.Length);
        }

        /// <summary>
        /// 使用字符串key进行解密(返回字节)
        /// </summary>
        /// <param name="decryptBytes">解密数组</param>
        /// <param name="decryptKey">解密的key</param>
        /// <returns></returns>
        private static byte[] DesDecryptByStrKey(byte[] decryptBytes,
                                               string decryptKey)
        {
            if (decryptBytes == null || decryptBytes.Length == 0
                || string.IsNullOrEmpty(decryptKey))
            {
                return null;
            }

            //1.生成DES算法提供者和key
            var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.DesCbcPkcs7);
            // This is the same derivation as on the encrypt side, so two keys that share their
            // first 8 characters are interchangeable: "12345678" and "12345678xyz" decrypt each
            // other's output.
            var keyByteArr = System.Text.Encoding.UTF8.GetBytes(decryptKey.Substring(0, Math.Min(decryptKey.Length, 8)).PadRight(8, '*'));
            var key = provider.CreateSymmetricKey(keyByteArr);

            //2.执行解密
            return WinRTCrypto.CryptographicEngine.Decrypt(key, decryptBytes);
        }


        /// <summary>
        /// 使用字节key DES加密返回Base64字符
        /// </summary>
        /// <param name="encryptString">加密的字符串</param>
        /// <param name="encryptKey">加密的key(capacity>=8)</param>
        /// <returns></returns>
        public static string DesEncryptByte(string encryptString,
                                            byte[] encryptKey)
        {
            // This uses the same null-on-empty rule as the string-key path, but the byte key's
            // length is not checked against 8 here.
            if (string.IsNullOrEmpty(encryptString) || encryptKey == null || encryptKey.Length == 0)
            {
                return null;
            }

            //1.转化为字节
            var inputBytes = System.Text.Encoding.UTF8.GetBytes(encryptString);

            //2.进行DES 加密
            var result = DesEncryptByByteKey(inputBytes, encryptKey);

            //3.返回Base64加密过的字符
            return System.Convert.ToBase64String(result);
        }

        /// <summary>
        /// DES加密返回字节
        /// </summary>
        /// <param name="encryptBytes">加密数据</param>
        /// <param name="encryptKey">加密的key</param>
        /// <returns></returns>
        private static byte[] DesEncryptByByteKey(byte[] encryptBytes, byte[] encryptKey)
        {
            if (encryptBytes == null || encryptBytes.Length == 0
                || encryptKey == null || encryptKey.Length == 0)
            {
                return null;
            }

            //1.生成DES算法提供者和key
            var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.DesCbcPkcs7);
            // The array is used unchanged, with no cutting or '*' padding. A string encrypted with
            // DesEncrypt and key "abc" can therefore be read by DesDecryptByte only when it is
            // given the UTF-8 bytes of "abc*****".
            var key = provider.CreateSymmetricKey(encryptKey);

            //2.执行加密
            return WinRTCrypto.CryptographicEngine.Encrypt(key, encryptBytes);
        }

        /// <summary>
        /// 使用字节key进行解密
        /// </summary>
        /// <param name="decryptString">解密字符串</param>
        /// <param name="decryptKey">解密的key(capacity>=8)</param>
        /// <returns></returns>
        public static string DesDecryptByte(string decryptString, byte[] decryptKey)
        {
            // Empty text or key returns null before any Base64 decoding is tried.
            if (string.IsNullOrEmpty(decryptString) || decryptKey == null || decryptKey.Length == 0)
            {
                return null;
            }

            //1.执行Base64解密
            byte[] inputBytes = System.Convert.FromBase64String(decryptString);

            //2.执行DES解密
            var result = DesDecryptByByteKey(inputBytes, decryptKey);

            //3.转字符返回
            return System.Text.Encoding.UTF8.GetString(result, 0, result.Length);
        }

        /// <summary>
        /// 使用字节key进行解密(返回字节)
        /// </summary>
        /// <param name="decryptBytes">解密数组</param>
        /// <param name="decryptKey">解密的key</param>
        /// <returns></returns>
        private static byte[] DesDecryptByByteKey(byte[] decryptBytes,
                                                  byte[] decryptKey)
        {
            if (decryptBytes == null || decryptBytes.Length == 0
                || decryptKey == null || decryptKey.Length == 0)
            {
                return null;
            }

            //1.生成DES算法提供者和key
            var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.DesCbcPkcs7);
            // The key must hold exactly the bytes used to encrypt; any difference fails the PKCS7
            // padding check or yields different plaintext.
            var key = provider.CreateSymmetricKey(decryptKey);

            //2.执行解密
            return WinRTCrypto.CryptographicEngine.Decrypt(key, decryptBytes);
        }
    }
}
