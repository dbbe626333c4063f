// Stand-in for the string-table lookup the obfuscator left in MyImage: it decodes nothing.
// The table itself is not in the tree, so every lookup answers an empty name.
namespace Bootstrap2
{
    internal static class InitGuard
    {
        internal static string h8lCLJemrT(int index)
        {
            return string.Empty;
        }
    }
}
