/*
 * Loads an XML file and returns its root element, if the root has the expected name, or a named
 * direct child of that root. The path and root name are fixed at construction, and each
 * ReadConfigInfo call loads the file from disk again.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace ObreDor
{
    public class XmlConfigUtil
    {
        private readonly string _configFilePath;
        private readonly string _rootName;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="configFile">配置文件路径</param>
        /// <param name="rootName">配置文件根节点</param>
        public XmlConfigUtil(string configFile, string rootName)
        {
            _configFilePath = configFile;
            _rootName = rootName;
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="xElementName">配置文件节点名称(不包括根节点)</param>
        /// <returns>xml的节点</returns>
        public XElement ReadConfigInfo(string xElementName)
        {
            try
            {
                // A missing file, a load or parse error and an absent element all give null, so
                // callers cannot tell them apart.
                if (!File.Exists(_configFilePath))
                {
                    return null;
                }
                var doc = XDocument.Load(_configFilePath);
                //获取根节点
                XElement xRoot = doc.Element(_rootName);

                // A null or empty name returns the root itself. It is null if the document's root
                // has a different name.
                if (string.IsNullOrEmpty(xElementName))
                {
                    return xRoot;
                }
                XElement xElement = xRoot?.Element(xElementName);

                return xElement;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
