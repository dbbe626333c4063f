namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the resource class the search history looks its log texts up in by key. It
    /// decodes nothing: every entry is an empty string.
    /// </summary>
    internal static class ResourceUtil
    {
        public static string GetString(string key) => string.Empty;
    }
}
