// Stand-in for the obfuscator's start-up helper that the protected build called. It decodes
// nothing and does nothing; it exists so its callers compile and run.
namespace KZTZd1ZH9k2bqlPALQ
{
    internal class bGAqg0qYmoBrE8E0OF
    {
        internal static void GXpUUM3dWe()
        {
        }
    }
}
