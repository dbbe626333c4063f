namespace ResourceHost
{
    /// <summary>
    /// Stand-in for the string table the code looks its hidden strings up in. It decodes
    /// nothing: every lookup gives an opaque key per id ("s" + id), never the hidden text, so
    /// lookups used as dictionary keys stay distinct.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string D5kEwOrq2Q(int id)
        {
            return "s" + id;
        }

        public static string GetString(int id)
        {
            return "s" + id;
        }

        public static string RID(int id)
        {
            return "s" + id;
        }
    }

}
