namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the string table the V2 view models look their hidden strings up in
    /// (ResourceHost.StringTable.Get / GetString / paDV34NEFW with a number). It decodes nothing:
    /// every lookup gives an empty string.
    /// </summary>
    internal static class ResourceHost
    {
        internal static class StringTable
        {
            public static string Get(int id)
            {
                return string.Empty;
            }

            /// <summary>
            /// A hidden format text filled with args: the text stays hidden, only the arguments are
            /// given, joined by spaces.
            /// </summary>
            public static string Get(int id, params object[] args)
            {
                return string.Join(" ", args);
            }

            public static string GetString(int id)
            {
                return string.Empty;
            }

            public static string paDV34NEFW(int id)
            {
                return string.Empty;
            }
        }
    }
}
