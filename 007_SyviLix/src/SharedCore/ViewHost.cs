using Caliburn.Micro;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SyviLix.SharedCore
{
    public partial class ViewHost
    {
        /// <summary>
        /// 寻找所有插件程序集并寻找被定义的所有插件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ViewHost()
        {
            // When this folder is missing, no add-ons are loaded.
            var pluginsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

            // create plugin loaders
            var pluginsDirs = Directory.Exists(pluginsDir) ? Directory.GetDirectories(pluginsDir) : Array.Empty<string>();
            foreach (var dir in pluginsDirs)
            {
                var dirName = Path.GetFileName(dir);
                // An add-on folder is used only when it holds a library named after the folder
                // itself, e.g. Plugins/Foo/Foo.dll.
                var pluginDll = Path.Combine(dir, $"{dirName}.dll");
                if (File.Exists(pluginDll))
                {
                    AssemblyMapping[pluginDll] = Assembly.LoadFrom(pluginDll);
                }
            }

            // Create an instance of plugin types
            foreach (var assembly in AssemblyMapping.Values)
            {
                foreach (var pluginType in assembly
                    .GetTypes()
                    .Where(t => typeof(IApp).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    // Only IApp types with a parameterless constructor are created here.
                    var plugin = (IApp)Activator.CreateInstance(pluginType);

                    Debug.WriteLine($"Created plugin instance '{plugin.GetType().FullName}'.");
                }
            }
        }

        internal static ViewHost Instance = new ViewHost();

        /// <summary>
        /// Plugin library path (Plugins/Name/Name.dll) to its loaded assembly.
        /// </summary>
        internal static readonly Dictionary<string, Assembly> AssemblyMapping = new Dictionary<string, Assembly>();

        /// <summary>
        /// 通过指定文件夹指定文件名加载插件，如果文件名为空则查找第一个成功加载插件，同时传一个App实例
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public (LiuYunKuMetadataAttribute md, IApp view) LoadViewByFileName(string fileName, params object[] args)
        {
            // A null name opens whichever add-on the mapping enumerates first; with no add-ons
            // loaded the result is a default tuple with both items null.
            if (fileName == null)
            {
                foreach (var item in AssemblyMapping)
                {
                    return CreateView(item.Key, args);
                }
                return default;
            }
            else
            {
                var res = this.CreateView(fileName, args);

                return res;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private (LiuYunKuMetadataAttribute md, IApp view) CreateView(string fileName, params object[] args)
        {
            // The indexer throws KeyNotFoundException for a name that was never mapped.
            var assembly = AssemblyMapping[fileName];

            // The add-on's first public IApp type is instantiated. The ignoreCase argument is true
            // for every file except "LiuYunKuSystem.dll", and args are passed to the constructor
            // that matches them.
            var view = (IApp)assembly.CreateInstance(AppTypeOf(assembly).FullName, fileName != "LiuYunKuSystem.dll", System.Reflection.BindingFlags.CreateInstance | System.Reflection.BindingFlags
    .Instance | System.Reflection.BindingFlags.Public, null, args, null, null);

            var appMd = view.CreateDescriptor();

            var mde = new LiuYunKuMetadataAttribute(appMd.Name, appMd.Icon,
                appMd.Description, appMd.DisplayIndex, appMd.Version, appMd.Author, appMd.Group);

            // GetAssemblyName reads fileName as a path, relative to the current directory, so the
            // mapping key must resolve to the library file on disk; it throws if the file is
            // missing or is not an assembly.
            var veru = AssemblyName.GetAssemblyName(fileName);

            var md = new LiuYunKuMetadataAttribute(
                mde.Name,
                mde.Icon,
                mde.Description,
                mde.DisplayIndex,
                mde.Version,
                mde.Author,
                mde.Group)
            {
                AssemblyVersion = veru.Version.ToString()
            };

            return (md: md, view: view);
        }

        /// <summary>
        /// The add-on's first public, non-abstract IApp type.
        /// </summary>
        internal static Type AppTypeOf(Assembly assembly)
        {
            return assembly.GetExportedTypes().First(t => typeof(IApp).IsAssignableFrom(t) && !t.IsAbstract);
        }
    }
}
