using System.Text.RegularExpressions;

namespace LRex.Core.Helper
{
    public static class WithRegex
    {
        /// <summary>
        /// True when the text has the form of an e-mail address. The second value is the caller's
        /// session number and does not change the match.
        /// </summary>
        public static bool IsEmailAddr(string text, int randomNum)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }
    }
}
