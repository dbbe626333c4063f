using System;
using System.IO;
using System.Xml.Linq;

namespace SyviLix.SharedCore
{
    /// <summary>
    /// The program's own settings, kept in SyviLix.config.xml beside it: Get reads a key, Set
    /// changes it, Save writes the file.
    /// </summary>
    internal static class Config
    {
        static readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyviLix.config.xml");

        static XElement root;

        static XElement Root => root ??= File.Exists(path) ? XElement.Load(path) : new XElement("Settings");

        public static string Get(string key) => Root.Element(key)?.Value;

        public static void Set(string key, object value) => Root.SetElementValue(key, value);

        public static void Save() => Root.Save(path);
    }
}
