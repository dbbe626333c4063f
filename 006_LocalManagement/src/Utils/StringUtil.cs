using System;
using System.Security.Cryptography;
using System.Text;

namespace LocalManagement
{
    public static class StringUtil
    {
        /// <summary>
        /// The UTF-8 bytes of text as Base64.
        /// </summary>
        public static string ToBase64String(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>
        /// The path without leading slashes: "/a/b" gives "a/b".
        /// </summary>
        /// <summary>
        /// The text whose UTF-8 bytes the Base64 string holds (the reverse of ToBase64String).
        /// </summary>
        public static string DecodeBase64(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? ""));
        }

        /// <summary>
        /// The two parts put together as they are: ("ab12", ".jpg") gives "ab12.jpg".
        /// </summary>
        public static string CombinePath(string first, string second)
        {
            return (first ?? "") + (second ?? "");
        }

        /// <summary>
        /// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
        /// </summary>
        public static string GetMd5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                var sb = new StringBuilder();
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        public static bool IsNotEmpty(string text)
        {
            return !string.IsNullOrEmpty(text);
        }

        public static string RemoveHeadSlash(string path)
        {
            return path?.TrimStart('/', '\\');
        }
    }
}
