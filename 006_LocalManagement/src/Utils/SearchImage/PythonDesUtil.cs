/*
 * Encrypts strings with DES into uppercase hex text and decrypts such hex text back to strings.
 * Both methods use one string as key and IV, falling back to Des_Key when it is null or empty. Any
 * exception is logged and turns into a null result.
 */
using System;
using PelneZa;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LocalManagement.Utils.SearchImage
{
    public class PythonDesUtil
    {
        //关键字
        private string Des_Key()
        {
            return "CHANGEME";
        }


        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="str">待加密字符串</param>
        /// <param name="keyAndIv"></param>
        /// <returns>加密成功返回加密后的字符串，失败返回null</returns>
        public string Encode(string str, string keyAndIv = null)
        {
            string result = "";
            try
            {
                // The same string supplies both key and IV, so its UTF-8 bytes must be 8 long for
                // DES, or the setter throws and the catch returns null.
                keyAndIv = keyAndIv == "" || keyAndIv == null ? Des_Key() : keyAndIv;
                var des = new DESCryptoServiceProvider();
                des.Key = Encoding.UTF8.GetBytes(keyAndIv);
                des.IV = Encoding.UTF8.GetBytes(keyAndIv);
                var byteArray = Encoding.UTF8.GetBytes(str);
                var ms = new MemoryStream();
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(byteArray, 0, byteArray.Length);
                    // FlushFinalBlock writes the padded last block, so ms holds complete
                    // ciphertext before it is read.
                    cs.FlushFinalBlock();
                }

                var decryptBytes = ms.ToArray();
                var sb = new StringBuilder();
                // Each cipher byte becomes two uppercase hex digits, for example 0x0A gives "0A",
                // so the result is twice the byte count long.
                for (int i = 0; i < decryptBytes.Length; i++)
                {
                    sb.AppendFormat("{0:X2}", decryptBytes[i]);
                }

                result = sb.ToString();
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error("DesUtil.Des_Encrypt 加密失败", e);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="str">待解密字符串</param>
        /// <param name="keyAndIv"></param>
        /// <returns>解密成功返回解密后的字符串，失败返回null</returns>
        public string Decode(string str, string keyAndIv = null)
        {
            try
            {
                keyAndIv = keyAndIv == "" || keyAndIv == null ? Des_Key() : keyAndIv;
                // Integer division drops an odd trailing character, so "0AFF" yields {0x0A, 0xFF},
                // and non-hex pairs throw into the catch.
                byte[] inputByteArray = new byte[str.Length / 2];
                for (int x = 0; x < (str.Length / 2); x++)
                {
                    int i = (Convert.ToInt32(str.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }

                var des = new DESCryptoServiceProvider();
                des.Key = Encoding.UTF8.GetBytes(keyAndIv);//key
                des.IV = Encoding.UTF8.GetBytes(keyAndIv);//iv
                var ms = new MemoryStream();
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                    // This is read inside the using block because disposing the CryptoStream
                    // closes ms, after which ms.Length would throw.
                    return Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
                }
            }
            catch (Exception e)
            {
                // A wrong key or altered hex usually fails the padding check here and yields null.
                GlobalInfo.Log.Error("DesUtil.Des_Decrypt 解密失败", e);
                return null;
            }

        }
    }
}
