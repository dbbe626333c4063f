namespace ResourceStrings
{
    /// <summary>
    /// Stand-in for the string table the code looks its hidden strings up in. It decodes
    /// nothing: every lookup gives an empty string.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string GetResource(int id)
        {
            return string.Empty;
        }
    }
}
