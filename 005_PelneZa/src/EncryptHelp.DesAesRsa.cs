/*
 * Provides static helpers for hashing, DES, RSA and signing that turn strings, byte arrays,
 * streams and files into hex or Base64 text and back. Every DES method takes its IV from the
 * shared Keys array. Most failures are passed to AddErrorLog and come back as null or an empty
 * string, while NetCoreDesDecrypt returns its input unchanged. RSA keys arrive as .NET XML
 * strings, as Base64 DER public keys, or as PEM text that Bouncy Castle's PemReader parses into
 * parameters for RSACryptoServiceProvider. Encrypt and DeEncrypt read PEM files at pubpath and
 * pripath on every call, so those files must exist, and CreateRSAPems writes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace PelneZa
{
    public partial class EncryptHelp
    {

        /// <summary>
        /// Shared DES IV. DesEncrypt, DesDecrypt and NetFrameWorkDesDecrypt pass all 16 bytes,
        /// while the NetCore pair takes only the first 8 to match DES's 64-bit block.
        /// </summary>
        private static readonly byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };
        private static object stringDesMutex = new object();
        private static Type stringDes = null;


        /// <summary>
        /// Fixed location of the public-key PEM that CreateRSAPems writes and Encrypt reads.
        /// Because it is protected static, a derived class can repoint it for every caller.
        /// </summary>
        protected static string pubpath = $"c:/tempPath/pubkey.pem";
        /// <summary>
        /// Fixed location of the private-key PEM that CreateRSAPems writes and DeEncrypt reads,
        /// shared across all callers in the same way as pubpath.
        /// </summary>
        protected static string pripath = $"c:/tempPath/privkey.pem";

        #region MD5
        /// <summary>
        /// Md532
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>加密结果</returns> 
        public static string Md5Encrypt32(byte[] data)
        {
            // MD5 gives 16 bytes, each written as two lowercase hex digits, so the result is 32
            // characters. A null array throws to the caller because nothing is caught.
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                byte[] result = md5.ComputeHash(data);
                StringBuilder buffer = new StringBuilder();
                foreach (byte t in result)
                {
                    buffer.Append(t.ToString("x2"));
                }
                return buffer.ToString();
            }
        }

        /// <summary>
        /// Md532
        /// </summary>
        /// <param name="source">原始字符串</param>
        /// <returns>加密后字符串</returns>
        public static string Md5Encrypt32(string source)
        {
            // Hashes the UTF-8 bytes, so non-ASCII text matches another tool's MD5 only if that
            // tool also uses UTF-8. A null source throws from GetBytes.
            return Md5Encrypt32(Encoding.UTF8.GetBytes(source));
        }

        /// <summary>
        /// Md516
        /// </summary>
        /// <param name="stream">流</param>
        /// <returns>加密结果</returns>
        public static string Md5Encrypt16(Stream stream)
        {
            // Hashes the stream from its current position to its end and keeps only digest bytes 4
            // through 11, giving 16 hex characters. The stream is read but not disposed, so the
            // caller still owns it.
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder buffer = new StringBuilder();
                byte[] tmpHash = md5.ComputeHash(stream);
                for (int i = 4; i < 12; i++)
                {
                    buffer.Append(tmpHash[i].ToString("x2"));
                }
                return buffer.ToString();
            }
        }

        /// <summary>
        /// Md516
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>加密结果</returns> 
        public static string Md5Encrypt16(byte[] data)
        {
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                // Takes the same middle slice as the stream overload. For an empty array, the full
                // digest d41d8cd98f00b204e9800998ecf8427e becomes 8f00b204e9800998, the bytes at
                // indices 4 to 11.
                byte[] result = md5.ComputeHash(data);
                StringBuilder buffer = new StringBuilder();
                for (int index = 4; index < 12; index++)
                {
                    buffer.Append(result[index].ToString("x2"));
                }
                return buffer.ToString();
            }
        }

        /// <summary>
        /// Md516
        /// </summary>
        /// <param name="source">原始字符串</param>
        /// <returns>加密后字符串</returns>
        public static string Md5Encrypt16(string source)
        {
            return Md5Encrypt16(Encoding.UTF8.GetBytes(source));
        }

        #endregion

        #region DES

        public static string DesEncrypt(string encryptString, string encryptKey = null)
        {
            try
            {
                // The key is the UTF-8 bytes of the first 8 characters, so those 8 must be ASCII
                // to give the 8 bytes DES needs. A null or shorter key, or a non-ASCII character
                // that lengthens the key, throws; the exception is passed to AddErrorLog and null
                // is returned.
                byte[] rgbIv = Keys;
                byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, dcsp.CreateEncryptor(rgbKey, rgbIv), CryptoStreamMode.Write);
                // StreamWriter encodes the text as UTF-8 by default, which matches the UTF-8
                // decoding in DesDecrypt.
                StreamWriter sw = new StreamWriter(cs);
                sw.Write(encryptString);
                // The writer must be flushed before FlushFinalBlock. Otherwise characters still
                // buffered in it never reach the cipher and the ciphertext is cut short.
                sw.Flush();
                cs.FlushFinalBlock();
                ms.Flush();
                // GetBuffer can return an array longer than the data written, so only the first
                // Length bytes are encoded.
                return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return null;
            }
        }
        public static string DesDecrypt(string decryptString, string decryptKey = null)
        {
            try
            {
                // Reverses DesEncrypt using the same key rule and IV. Bad Base64, a wrong key or
                // corrupt padding is caught, passed to AddErrorLog and returned as an empty string
                // rather than null.
                byte[] rgbIv = Keys;
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, dcsp.CreateDecryptor(rgbKey, rgbIv), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return string.Empty;
            }
        }



        /// <summary>
        /// DES 加密方法
        /// </summary>
        /// <param name="text"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static string NetCoreDesEncrypt(string text, string keys = null)
        {

            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            try
            {
                // Null or empty text returns an empty string before the key is touched, so a null
                // key goes unnoticed in that case.
                if (string.IsNullOrEmpty(text)) return "";

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // The ASCII bytes of keys are Base64-encoded, and the first 8 characters, read
                // back as ASCII, become the 8-byte DES key. For "abcdef" the Base64 is "YWJjZGVm",
                // which is used as is. Eight Base64 characters cover only 6 input bytes, so
                // characters past the sixth don't change the key. Keys under 4 characters give
                // fewer than 8 Base64 characters, and Substring throws.
                byte[] bKey = Encoding.ASCII.GetBytes(keys);
                des.Key = Encoding.ASCII.GetBytes(Convert.ToBase64String(bKey).Substring(0, 8));
                // DES has a 64-bit block, so BlockSize / 8 is 8 and only the first 8 bytes of Keys
                // form the IV.
                des.IV = Keys.Take(des.BlockSize / 8).ToArray();

                byte[] inputByteArray = Encoding.UTF8.GetBytes(text);

                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock pads and writes the last block, so ToArray afterwards holds the
                // whole ciphertext.
                cryptoStream.FlushFinalBlock();

                return Convert.ToBase64String(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                // Any failure, such as a null or too-short key, is passed to AddErrorLog and
                // yields null. The finally block closes both streams in every case.
                ex.AddErrorLog();
                return null;
            }
            finally
            {
                if (cryptoStream != null) cryptoStream.Close();
                if (memoryStream != null) memoryStream.Close();
            }

            return text;
        }

        /// <summary>
        /// DES 解密方法
        /// </summary>
        /// <param name="text"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static string NetCoreDesDecrypt(string text, string keys = null)
        {
            MemoryStream memoryStream = null;
            CryptoStream cryptoStream = null;
            try
            {
                // Uses the same key derivation and IV as NetCoreDesEncrypt, so only text encrypted
                // there with the same keys decrypts here.
                if (string.IsNullOrEmpty(text)) return "";


                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] bKey = Encoding.ASCII.GetBytes(keys);
                des.Key = Encoding.ASCII.GetBytes(Convert.ToBase64String(bKey).Substring(0, 8));
                des.IV = Keys.Take(des.BlockSize / 8).ToArray();

                byte[] inputByteArray = Convert.FromBase64String(text);
                memoryStream = new MemoryStream();
                cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Write);

                cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                cryptoStream.FlushFinalBlock();


                // On success, returns the UTF-8 plaintext. Any exception, from bad Base64, a wrong
                // key or bad padding, is swallowed, and control falls through to the return below.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch
            {
            }
            finally
            {
                if (cryptoStream != null) cryptoStream.Close();
                if (memoryStream != null) memoryStream.Close();
            }

            // Reached only after a caught failure. The input comes back unchanged, with no null or
            // empty marker to show that decryption failed.
            return text;
        }

        public static string NetFrameWorkDesDecrypt(string decryptString, string decryptKey = null)
        {
            try
            {
                // Follows the same steps as DesDecrypt: the key comes from the first 8 characters
                // as UTF-8, the whole Keys array is the IV, and the output is UTF-8. On failure it
                // returns an empty string after AddErrorLog.
                byte[] rgbIv = Keys;
                byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider();
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, dcsp.CreateDecryptor(rgbKey, rgbIv), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return string.Empty;
            }
        }



        public static bool IsBase64String(string s)
        {
            // Trims, then requires only Base64 alphabet characters (case-insensitive) and a length
            // divisible by 4. "abc=" passes, "abc" fails on length, and an empty or all-whitespace
            // string passes. Where '=' appears is not checked, and a null argument throws at Trim.
            s = s.Trim();
            return Regex.IsMatch(s, @"^[A-Z0-9/+=]*$", RegexOptions.IgnoreCase) && (s.Length % 4 == 0);
        }
        #endregion

        #region 文件md5  sha1
        /// <summary>
        /// 获取指定路径文件的MD5。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        /// <returns>MD5字符串。</returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            // A missing file yields an empty string instead of an exception. FileShare.ReadWrite
            // lets the file open even while other handles hold it for writing.
            if (!File.Exists(fileName)) return string.Empty;

            HashAlgorithm hashAlgorithm = new MD5CryptoServiceProvider();
            byte[] arrbytHashValue;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                arrbytHashValue = hashAlgorithm.ComputeHash(fs);
            }

            // BitConverter produces dash-separated pairs, so the dashes are removed and the text
            // lowercased, giving 32 hex characters in the same form as Md5Encrypt32.
            return BitConverter.ToString(arrbytHashValue).Replace("-", "").ToLower();
        }

        /// <summary> 
        /// 计算指定文件的SHA1值 
        /// </summary> 
        /// <param name="fileName">指定文件</param> 
        /// <returns></returns> 
        public static string ComputeSHA1(string fileName)
        {
            try
            {
                // Reads the file in 8192-byte chunks and feeds each to TransformBlock with no
                // output buffer, so memory use does not grow with file size.
                byte[] buffer = new byte[8192];
                int bytesRead;
                using (Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

                    while ((bytesRead = fileStream.Read(buffer, 0, 8192)) > 0)
                    {
                        sha1.TransformBlock(buffer, 0, bytesRead, null, 0);
                    }
                    // The empty final block completes the digest, and Hash can be read only after
                    // this call.
                    sha1.TransformFinalBlock(new byte[0], 0, 0);
                    // Unlike GetMD5HashFromFile, the 40 hex characters stay uppercase. A missing
                    // or unreadable file returns null after AddErrorLog.
                    return BitConverter.ToString(sha1.Hash).Replace("-", "");
                }
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return null;
            }
        }
        #endregion

        #region  RSA

        /// <summary> 
        /// 创建RSA私钥和公钥
        /// </summary> 
        /// <param name="xmlKeys">私钥</param> 
        /// <param name="xmlPublicKey">公钥</param> 
        public static void RSAKey(out string xmlKeys, out string xmlPublicKey)
        {
            try
            {
                // A new provider creates a fresh key pair. ToXmlString(true) includes the private
                // parameters, while ToXmlString(false) holds only the modulus and exponent. If
                // this fails, both out values are set to null.
                RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(); xmlKeys = rsaProvider.ToXmlString(true);
                xmlPublicKey = rsaProvider.ToXmlString(false);
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                xmlKeys = null;
                xmlPublicKey = null;
            }

        }


        /// <summary> 
        /// RSA加密
        /// </summary>
        /// <param name="xmlPublicKey">公钥</param>
        /// <param name="m_strEncryptString">待加密的字符串</param> 
        public static string RSAEncrypt(string xmlPublicKey, string m_strEncryptString)
        {
            byte[] PlainTextBArray;
            byte[] CypherTextBArray;
            string Result;
            // Nothing is caught here, so a bad XML key or oversized input throws to the caller.
            // The text becomes UTF-16 bytes, two per character, and PKCS#1 v1.5 padding (the false
            // argument) allows the key size in bytes minus 11. A 2048-bit key therefore fits at
            // most 122 characters.
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(xmlPublicKey);
            PlainTextBArray = (new UnicodeEncoding()).GetBytes(m_strEncryptString);
            CypherTextBArray = rsaProvider.Encrypt(PlainTextBArray, false);
            Result = Convert.ToBase64String(CypherTextBArray);
            return Result;
        }

        /// <summary> 
        /// RSA加密
        /// </summary>
        /// <param name="xmlPublicKey">公钥</param>
        /// <param name="EncryptString">待加密的字节数组</param> 
        public static string RSAEncrypt(string xmlPublicKey, byte[] EncryptString)
        {
            // Encrypts the bytes as given with PKCS#1 v1.5 padding. Any failure, including input
            // longer than the key allows, is passed to AddErrorLog and returns null.
            try
            {
                byte[] PlainTextBArray;
                byte[] CypherTextBArray;
                string Result;
                RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
                rsaProvider.FromXmlString(xmlPublicKey);
                PlainTextBArray = EncryptString;
                CypherTextBArray = rsaProvider.Encrypt(PlainTextBArray, false);
                Result = Convert.ToBase64String(CypherTextBArray);
                return Result;
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return null;
            }
        }

        /// <summary>
        /// RSA加密  需要使用强签证公钥
        /// </summary>
        /// <param name="pemPublicKey"></param>
        /// <param name="m_strEncryptString"></param>
        /// <returns></returns>
        public static string RSAEncryptMore(string pemPublicKey, string m_strEncryptString)
        {
            // The key text goes through _mm and is then Base64-decoded. The inner ToBase64String
            // and outer FromBase64String undo each other, so key holds the bytes of the first
            // decode. PublicKeyFactory expects a DER public key, and the cast below throws if the
            // key is not RSA.
            byte[] key = Convert.FromBase64String(Convert.ToBase64String(Convert.FromBase64String(_mm((pemPublicKey)))));

            AsymmetricKeyParameter keyParameter = PublicKeyFactory.CreateKey(key);

            RSAParameters parameters = DotNetUtilities.ToRSAParameters((RsaKeyParameters)keyParameter);

            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.ImportParameters(parameters);
            // Unlike the string RSAEncrypt, the text is encoded as UTF-8. Nothing here is caught,
            // so errors reach the caller.
            byte[] PlainTextBArray = Encoding.UTF8.GetBytes(m_strEncryptString);
            byte[] CypherTextBArray = rsaProvider.Encrypt(PlainTextBArray, false);
            string Result = Convert.ToBase64String(CypherTextBArray);
            return Result;
        }



        /// <summary>
        /// Bouncy Castle解密  需要使用强签证公钥
        /// </summary>
        /// <param name="key">公钥</param>
        /// <param name="s">待解密字符串</param>
        /// <returns>解密后字符串</returns>
        public static string DecryptByPublicKey(string key, string s)
        {
            // Initialising with false puts the cipher in decrypt mode, but with a public key, so
            // it recovers PKCS#1-padded data encrypted with the matching private key. As in
            // RSAEncryptMore, the key text goes through _mm before the Base64 decode.
            IBufferedCipher cipher = CipherUtilities.GetCipher("RSA/ECB/PKCS1Padding");

            byte[] bytes = Convert.FromBase64String(s);

            byte[] keyBytes = Convert.FromBase64String(_mm((key)));

            AsymmetricKeyParameter keyParameter = PublicKeyFactory.CreateKey(keyBytes);

            cipher.Init(false, keyParameter);
            byte[] plainText = cipher.DoFinal(bytes);
            // Encoding.Default depends on the platform: the ANSI code page on .NET Framework and
            // UTF-8 on .NET Core. The same plaintext bytes can therefore decode differently.
            return System.Text.Encoding.Default.GetString(plainText);
        }

        /// <summary>
        /// RSA的算法
        /// </summary>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            // Converts a Base64 DER public key into the XML form that FromXmlString reads, as
            // RSAEncrypt does. ToByteArrayUnsigned drops the sign byte that a BigInteger may
            // carry, so the modulus isn't one byte too long.
            RsaKeyParameters publicKeyParam =
                (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return
                $"<RSAKeyValue><Modulus>{Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned())}</Modulus><Exponent>{Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned())}</Exponent></RSAKeyValue>";
        }


        /// <summary> 
        /// RSA 解密
        /// </summary>
        /// <param name="data">待解密的字符串</param> 
        public static string DeEncrypt(string data)
        {
            byte[] cipherbytes;
            // The private-key PEM is read from pripath on every call. If DecodePemPrivateKey fails
            // it returns null, and Decrypt then throws a NullReferenceException to the caller. The
            // data must be Base64 of PKCS#1 v1.5 ciphertext, as Encrypt produces, and the
            // plaintext is read as UTF-8.
            RSACryptoServiceProvider rsa = DecodePemPrivateKey(File.ReadAllText(pripath));
            cipherbytes = rsa.Decrypt(Convert.FromBase64String(data), false);
            return Encoding.UTF8.GetString(cipherbytes);
        }


        /// <summary> 
        /// RSA 加密 
        /// </summary>
        /// <param name="data">等待加密的字符串</param> 
        public static string Encrypt(string data)
        {
            byte[] cipherbytes;
            // Reads the public PEM from pubpath on every call. A null from DecodeX509PublicKey
            // surfaces here as a NullReferenceException, and the UTF-8 plaintext is limited by the
            // key size.
            RSACryptoServiceProvider rsa = DecodeX509PublicKey(File.ReadAllText(pubpath));
            cipherbytes = rsa.Encrypt(Encoding.UTF8.GetBytes(data), false);
            return Convert.ToBase64String(cipherbytes);
        }

        /// <summary>
        /// 生成公钥私钥 Pem 文件
        /// </summary>
        public static bool CreateRSAPems()
        {
            // Returns early only when both files exist. If just one is present, a new pair is
            // generated and both files are overwritten, so the written files come from the same
            // key pair.
            if (File.Exists(pubpath) && File.Exists(pripath))
                return true;

            // 2048-bit key. With PKCS#1 v1.5 padding, Encrypt can take up to 245 UTF-8 bytes.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048 * 1);
            var privatekey = rsa.ExportParameters(true);
            var publickey = rsa.ExportParameters(false);
            // Each parameter set goes through PemKeyUtils.ToPemKey and then PemKeyEncoding on its
            // UTF-8 bytes before being written. The PEM readers below must accept that output for
            // Encrypt and DeEncrypt to work.
            string pub = PemKeyUtils.ToPemKey(publickey);
            pub = PemKeyUtils.PemKeyEncoding(Encoding.UTF8.GetBytes(pub));
            string pri = PemKeyUtils.ToPemKey(privatekey);
            pri = PemKeyUtils.PemKeyEncoding(Encoding.UTF8.GetBytes(pri));
            File.WriteAllText(pubpath, pub);
            File.WriteAllText(pripath, pri);
            return true;
        }
        #endregion

        #region 签名
        /// <summary> 
        /// 密钥签名格式化
        /// </summary> 
        /// <param name="p_strKeyPrivate">密钥</param> 
        /// <param name="HashbyteSignature">字符串数组，经Hash算法易位加密</param> 
        /// <param name="EncryptedSignatureData">签名加密后的数据</param> 
        public static bool SignatureFormatter(string p_strKeyPrivate, byte[] HashbyteSignature, ref byte[] EncryptedSignatureData)
        {
            // Signs an already computed hash with PKCS#1 v1.5. Because the algorithm is set to
            // SHA1, HashbyteSignature must be a 20-byte SHA-1 digest or CreateSignature throws.
            // The key is XML with private parameters, like RSAKey's xmlKeys. The method returns
            // true or throws, and never returns false.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(p_strKeyPrivate);
            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(rsa);
            //指定哈希算法对象

            rsaFormatter.SetHashAlgorithm("SHA1");
            EncryptedSignatureData = rsaFormatter.CreateSignature(HashbyteSignature);
            return true;

        }
        /// <summary> 
        /// 密钥签名格式化二 
        /// </summary>
        /// <param name="p_strKeyPrivate">密钥</param > 
        /// <param name="HashbyteSignature">字符串数组，经Hash算法易位加密</param > 
        /// <param name="m_strEncryptedSignatureData">签名加密后的数据</param> 
        public static bool SignatureFormatter(string p_strKeyPrivate, byte[] HashbyteSignature, ref string m_strEncryptedSignatureData)
        {

            // Performs the same signing as the byte[] overload, with the signature returned as
            // Base64 text.
            byte[] EncryptedSignatureData;
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(p_strKeyPrivate);
            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(rsa);
            //指定哈希算法对象

            rsaFormatter.SetHashAlgorithm("SHA1");
            EncryptedSignatureData = rsaFormatter.CreateSignature(HashbyteSignature);
            m_strEncryptedSignatureData = Convert.ToBase64String(EncryptedSignatureData);
            return true;

        }
        /// <summary> 
        ///  密钥签名格式化三 
        /// </summary> 
        /// <param name="p_strKeyPrivate">密钥</param> 
        /// <param name="m_strHashbyteSignature">字符串，经Hash算法加密</param> 
        /// <param name="EncryptedSignatureData">签名加密后的数据</param> 
        public static bool SignatureFormatter(string p_strKeyPrivate, string m_strHashbyteSignature, ref byte[] EncryptedSignatureData)
        {
            // Performs the same signing, but the hash arrives as Base64 text and is decoded first.
            // A malformed string throws before any signature is made.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(p_strKeyPrivate);
            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(rsa);
            //指定哈希算法对象

            rsaFormatter.SetHashAlgorithm("SHA1");
            byte[] HashbyteSignature = Convert.FromBase64String(m_strHashbyteSignature);
            EncryptedSignatureData = rsaFormatter.CreateSignature(HashbyteSignature);
            return true;
        }

        /// <summary> 
        /// 密钥签名格式化四 
        /// </summary> 
        /// <param name="p_strKeyPrivate">密钥</param> 
        /// <param name="m_strHashbyteSignature">字符串，经Hash算法加密</param> 
        /// <param name="m_strEncryptedSignatureData">签名加密后的数据</param> 
        public static bool SignatureFormatter(string p_strKeyPrivate, string m_strHashbyteSignature, ref string m_strEncryptedSignatureData)
        {
            // Takes a Base64 hash and returns a Base64 signature. Decoding comes before the key is
            // loaded, so bad input fails before any RSA work.
            byte[] HashbyteSignature = Convert.FromBase64String(m_strHashbyteSignature);
            byte[] EncryptedSignatureData;
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(p_strKeyPrivate);
            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(rsa);

            //指定哈希算法对象
            rsaFormatter.SetHashAlgorithm("SHA1");
            EncryptedSignatureData = rsaFormatter.CreateSignature(HashbyteSignature);
            m_strEncryptedSignatureData = Convert.ToBase64String(EncryptedSignatureData);
            return true;
        }
        #endregion

        #region PEM 密钥解析

        /// <summary>  
        /// 根据PEM获取RSA私钥的实例
        /// </summary>
        /// <param name="pemstr"></param>
        /// <returns></returns>
        public static RSACryptoServiceProvider DecodePemPrivateKey(String pemstr)
        {
            try
            {
                // PemReader returns a key pair for a PKCS#1 "RSA PRIVATE KEY" block, which the
                // cast requires. Other PEM kinds fail the cast, are passed to AddErrorLog and give
                // null.
                TextReader privateKeyTextReader = new StringReader(pemstr);
                PemReader privateKeyPemReader = new PemReader(privateKeyTextReader);
                AsymmetricCipherKeyPair readKeyPair = (AsymmetricCipherKeyPair)privateKeyPemReader.ReadObject();
                RsaPrivateCrtKeyParameters privateKeyParams = ((RsaPrivateCrtKeyParameters)readKeyPair.Private);
                RSACryptoServiceProvider cryptoServiceProvider = new RSACryptoServiceProvider();
                // Bouncy Castle's names map across: its private Exponent becomes D, PublicExponent
                // becomes Exponent and QInv becomes InverseQ. The other CRT values keep their
                // names.
                RSAParameters parms = new RSAParameters
                {
                    Modulus = privateKeyParams.Modulus.ToByteArrayUnsigned(),
                    P = privateKeyParams.P.ToByteArrayUnsigned(),
                    Q = privateKeyParams.Q.ToByteArrayUnsigned(),
                    DP = privateKeyParams.DP.ToByteArrayUnsigned(),
                    DQ = privateKeyParams.DQ.ToByteArrayUnsigned(),
                    InverseQ = privateKeyParams.QInv.ToByteArrayUnsigned(),
                    D = privateKeyParams.Exponent.ToByteArrayUnsigned(),
                    Exponent = privateKeyParams.PublicExponent.ToByteArrayUnsigned()
                };
                cryptoServiceProvider.ImportParameters(parms);
                return cryptoServiceProvider;
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return null;
            }
        }

        /// <summary>  
        /// 根据PEM获取RSA公钥的实例  
        /// </summary>  
        /// <param name="publickey"></param>  
        /// <returns></returns>  

        public static RSACryptoServiceProvider DecodeX509PublicKey(String publickey)
        {

            try
            {
                // Every '.' is removed from the text before parsing, and then the first PEM object
                // is converted into RSAParameters. A non-RSA key fails the cast, and any failure
                // gives null after AddErrorLog.
                RSACryptoServiceProvider _RSA = new RSACryptoServiceProvider();
                PemReader _PEM = new PemReader(new StringReader(publickey.Replace(".", "")));
                AsymmetricKeyParameter _KP = (AsymmetricKeyParameter)_PEM.ReadObject();
                RSAParameters _RSAParam = DotNetUtilities.ToRSAParameters((RsaKeyParameters)_KP);
                _RSA.ImportParameters(_RSAParam);
                return _RSA;
            }
            catch (Exception ex)
            {
                ex.AddErrorLog();
                return null;
            }
        }

        #endregion




    }
}
