namespace Utilities
{
    /// <summary>
    /// Stand-in for the obfuscator's string table: it decodes nothing. Every lookup returns an empty
    /// string; the hidden strings are not written here.
    /// </summary>
    internal static class c1KUu4gClUqH9RfB9t
    {
        internal static readonly StringTable S3GZTQHE9EQGq3pSBm = new StringTable();

        internal sealed class StringTable
        {
            internal string y03HLc9HKd(int id)
            {
                return string.Empty;
            }
        }
    }
}
