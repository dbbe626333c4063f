namespace ResourceHost
{
    /// <summary>
    /// Stand-in for the string table the code looks its hidden strings up in. It decodes
    /// nothing: every lookup gives an empty string.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string D5kEwOrq2Q(int id)
        {
            return string.Empty;
        }

        public static string GetString(int id)
        {
            return string.Empty;
        }

        public static string RID(int id)
        {
            return string.Empty;
        }
    }

}
