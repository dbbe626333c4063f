using System.IO;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace PelneZa
{
    /// <summary>
    /// RSA 密钥与 PEM 文本的转换
    /// </summary>
    public static class PemKeyUtils
    {
        /// <summary>
        /// 含私钥的参数写成 RSA PRIVATE KEY，否则写成 PUBLIC KEY
        /// </summary>
        public static string ToPemKey(RSAParameters parameters)
        {
            using (var writer = new StringWriter())
            {
                var pem = new PemWriter(writer);
                if (parameters.D != null)
                    pem.WriteObject(DotNetUtilities.GetRsaKeyPair(parameters).Private);
                else
                    pem.WriteObject(DotNetUtilities.GetRsaPublicKey(parameters));
                pem.Writer.Flush();
                return writer.ToString();
            }
        }

        /// <summary>
        /// PEM 文件内容（UTF-8 字节）转成文本
        /// </summary>
        public static string PemKeyEncoding(byte[] bytes) => Encoding.UTF8.GetString(bytes);
    }
}
