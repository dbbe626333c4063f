namespace LocalManagement
{
    /// <summary>
    /// Stand-in for an obfuscator helper the code calls on the cloud-info text (its real transform is
    /// lost): it transforms nothing and gives the text back unchanged.
    /// </summary>
    internal static class StringJoiner
    {
        public const string TWA3W3LZvu = "";

        public const string KxLaKY0xiw = "";

        public static string WhEkt0agJ(string text, string key)
        {
            return text;
        }
    }
}
