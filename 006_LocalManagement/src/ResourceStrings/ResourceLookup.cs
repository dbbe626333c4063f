namespace ResourceStrings
{
    /// <summary>
    /// Stand-in for the string table the code looks its hidden strings up in. It decodes
    /// nothing: every lookup gives an opaque key for its id ("s" + id), never the hidden text.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string GetResource(int id)
        {
            return "s" + id;
        }
    }
}
