namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the resource class the detail panel looks its button and menu texts up in. It
    /// decodes nothing: every entry is an empty string.
    /// </summary>
    internal static class Str
    {
        public static string Add => string.Empty;
        public static string Are => string.Empty;
        public static string AtMost_ => string.Empty;
        public static string OpenWith => string.Empty;

        /// <summary>
        /// Fills the placeholders of a text of this class.
        /// </summary>
        public static string FormatStr(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
