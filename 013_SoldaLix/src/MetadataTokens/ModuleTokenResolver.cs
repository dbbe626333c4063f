using System;
using System.Reflection;
namespace MetadataTokens
{
    /// <summary>
    /// Resolves metadata tokens against the first module of this class's own assembly, so a token
    /// is only meaningful if it was taken from that module.
    /// </summary>
    internal class ModuleTokenResolver
    {
        internal static ModuleHandle MainModule;
        static ModuleTokenResolver()
        {
            // Runs once, before any member is used. Index 0 assumes GetModules returns at least
            // one module, which holds for any loaded assembly.
            ModuleTokenResolver.MainModule = ModuleTokenResolver.GetModuleHandle(((object[])ModuleTokenResolver.GetAssemblyModules(ModuleTokenResolver.ResolveType(typeof(ModuleTokenResolver).TypeHandle).Assembly))[0]);
        }
        internal static bool IsInstanceMissing()
        {
            return ModuleTokenResolver.instance == null;
        }
        internal static ModuleTokenResolver GetInstance()
        {
            return (ModuleTokenResolver)ModuleTokenResolver.instance;
        }
        /// <summary>
        /// Never assigned here, so IsInstanceMissing stays true and GetInstance returns null unless
        /// something else sets it.
        /// </summary>
        private static object instance;
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return ModuleTokenResolver.MainModule.GetRuntimeTypeHandleFromMetadataToken(token);
        }
        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return ModuleTokenResolver.MainModule.GetRuntimeFieldHandleFromMetadataToken(token);
        }
        internal static Type ResolveType(RuntimeTypeHandle c)
        {
            return Type.GetTypeFromHandle(c);
        }
        internal static object GetAssemblyModules(object c)
        {
            return ((Assembly)c).GetModules();
        }
        internal static ModuleHandle GetModuleHandle(object c)
        {
            return ((Module)c).ModuleHandle;
        }
    }
}
