using System.Windows;

namespace SoldaLix.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text the application resources hold under this key; the key itself when there is none.
        /// </summary>
        public static string Tran(this string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
