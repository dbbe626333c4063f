using System;
using System.Text;

namespace KuWebHelper
{
    public static class MyHelper
    {
        /// <summary>
        /// 把 Base64 串还原为 UTF-8 文本；不是 Base64 时原样返回
        /// </summary>
        public static string DecryptFromBase64(string text)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }
}
