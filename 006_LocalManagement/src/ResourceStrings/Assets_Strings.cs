namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the resource class the renderer filter looks its texts up in. It decodes
    /// nothing: every entry is an empty string.
    /// </summary>
    internal static class Assets_Strings
    {
        public static string AddPicTypeFailed => string.Empty;
        public static string Cancel => string.Empty;
        public static string DelConfirm => string.Empty;
        public static string DelFailed => string.Empty;
        public static string Msg => string.Empty;
        public static string NoInfo1 => string.Empty;
        public static string NoInfo2 => string.Empty;
        public static string NotFound => string.Empty;
        public static string Ok => string.Empty;
        public static string SystemTypeCannotDelete => string.Empty;
        public static string TheType => string.Empty;
        public static string Tips => string.Empty;
    }
}
