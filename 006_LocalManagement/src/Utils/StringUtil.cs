using System;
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
        public static string RemoveHeadSlash(string path)
        {
            return path?.TrimStart('/', '\\');
        }
    }
}
