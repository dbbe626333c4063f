namespace EmbeddedAssemblyLoader
{
    /// <summary>
    /// Stand-in for the obfuscator's loader of assemblies embedded in the program file: this build
    /// ships its assemblies as plain files, so there is nothing to load.
    /// </summary>
    internal static class AssemblyLoader
    {
        public static void EnsureInitialized()
        {
        }
    }
}
