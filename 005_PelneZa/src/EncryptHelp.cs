using System.Text.RegularExpressions;

namespace PelneZa
{
    public partial class EncryptHelp
    {
        /// <summary>
        /// PEM 文本去掉 BEGIN/END 行和空白，得到 Base64 的密钥体
        /// </summary>
        private static string _mm(string pem)
        {
            if (string.IsNullOrEmpty(pem))
                return pem;
            return Regex.Replace(Regex.Replace(pem, "-----(BEGIN|END)[^-]*-----", ""), @"\s", "");
        }
    }
}
