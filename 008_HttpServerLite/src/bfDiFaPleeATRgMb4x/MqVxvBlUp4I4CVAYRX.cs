// Stand-in for the obfuscator's hidden-string table, whose data is not in the tree: it decodes nothing.
// Every lookup gives null.
namespace bfDiFaPleeATRgMb4x
{
    internal static class MqVxvBlUp4I4CVAYRX
    {
        internal static string JmKinyGxhl(int id)
        {
            return null;
        }

        internal static void xKyiiE3xet()
        {
        }
    }
}
