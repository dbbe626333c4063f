using System;

namespace Runtime.Metadata
{
    internal class MetadataResolver
    {
        static MetadataResolver()
        {
            RunInitializer();
            // Loader runs first so bundled assemblies can resolve before any reflection here;
            // element zero of GetModules is taken as the module holding this type's metadata.
            ModuleHandle = GetModuleHandle(((object[])GetModules2(GetTypeFromHandle(typeof(MetadataResolver).TypeHandle).Assembly))[0]);
        }

        /// <summary>
        /// Token must belong to ModuleHandle's module; a token from another module resolves to the
        /// wrong type or throws.
        /// </summary>
        internal static System.RuntimeTypeHandle GetTypeHandle(int token)
        {
            return ModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        internal static System.RuntimeFieldHandle GetFieldHandle(int token)
        {
            return ModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        internal static bool HasNoInstance()
        {
            return MetadataResolver.instance == null;
        }

        internal static MetadataResolver GetInstance()
        {
            return (MetadataResolver)MetadataResolver.instance;
        }

        internal static void RunInitializer()
        {
            EmbeddedAssemblyLoader.AssemblyLoader.EnsureInitialized();
        }

        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle e)
        {
            return System.Type.GetTypeFromHandle(e);
        }

        internal static object GetModules2(object e)
        {
            return ((System.Reflection.Assembly)e).GetModules();
        }

        internal static System.ModuleHandle GetModuleHandle(object e)
        {
            return ((System.Reflection.Module)e).ModuleHandle;
        }

        /// <summary>
        /// Set once by the static constructor, so every token lookup shares one module.
        /// </summary>
        internal static System.ModuleHandle ModuleHandle;

        private static object instance;
    }
}
