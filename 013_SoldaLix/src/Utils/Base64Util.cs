/*
 * Converts strings to and from Base64 text. Null or empty input gives an empty string. Any
 * exception is logged through GlobalInfo.Log and also turned into an empty string, so callers
 * cannot tell a failure from empty input.
 */
using System;

namespace SoldaLix.Utils
{
    public abstract class Base64Util
    {
        /// <summary>
        /// base64加密
        /// </summary>
        /// <param name="str">要加密的明文</param>
        public static string Transform(string str)
        {
            string result;
            if (string.IsNullOrEmpty(str))
                result = "";
            else
            {
                try
                {
                    // The bytes come from Encoding.Default, so Recover only returns the original
                    // text when it runs with the same default encoding.
                    byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
                    result = Convert.ToBase64String(bytes);
                }
                catch (Exception ex)
                {
                    GlobalInfo.Log($"【ObreNia】【Base64 加密出错】", ex);
                    result = "";
                }
            }
            return result;
        }


        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="str">要解密的base64字符串</param>
        public static string Recover(string str)
        {
            string result;
            if (string.IsNullOrEmpty(str))
                result = "";
            else
            {
                try
                {
                    // Invalid Base64, such as a length that is not a multiple of four, throws here
                    // and goes to the catch.
                    byte[] bytes = Convert.FromBase64String(str);
                    result = System.Text.Encoding.Default.GetString(bytes);
                }
                catch (Exception ex)
                {
                    GlobalInfo.Log($"【ObreNia】【Base64 解密出错】", ex);
                    result = "";
                }
            }
            return result;
        }
    }

}
