/*
 * Creates, edits and reads XML files on disk. Each instance method that changes a file loads it
 * into xmlDoc and finds a parent node by XPath. It then edits that node, saves the file back, and
 * returns true, or returns false if any exception is thrown. The working fields xmlDoc, xmlNode
 * and xmlElement carry state from those methods into their private helpers. The static readers and
 * the ReadAll methods load the file themselves, and none of them catches exceptions.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;

namespace MiddleNetWork.Tools
{
    public class XmlHelper
    {
        /// <summary>
        /// CreateXmlElementWithAtt creates attributes from this field, so a public method must have
        /// loaded the document before calling it.
        /// </summary>
        private XmlDocument xmlDoc;
        private XmlNode xmlNode;
        private XmlElement xmlElement;
        /// <summary>
        /// Writes a file with only an XML declaration in the given encoding and an empty root
        /// element, replacing any existing file at FileName.
        /// </summary>
        public bool CreateXmlDocument(String FileName, String rootName, String Encode)
        {
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", Encode, null));
                xmlElement = xmlDoc.CreateElement(rootName);
                xmlDoc.AppendChild(xmlElement);
                xmlDoc.Save(FileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Appends a NewNodeName element, with the attributes (when HasAttributes) and child elements
        /// given, under the first node that the fatherNode XPath selects, and saves the file.
        /// </summary>
        public bool InsertNode(String XmlFile, String NewNodeName, Boolean HasAttributes, String fatherNode, Hashtable htAtt, Hashtable htSubNode)
        {
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.Load(XmlFile);
                // If the XPath matches nothing, xmlNode is null and AppendChild throws, so the
                // method returns false and the file is not saved.
                xmlNode = xmlDoc.SelectSingleNode(fatherNode);
                xmlElement = xmlDoc.CreateElement(NewNodeName);
                if (HasAttributes)
                    CreateXmlElementWithAtt(xmlElement, htAtt);
                // Each key becomes a child element whose text is the value's ToString; Hashtable
                // enumeration order is unspecified, so child order may differ from insertion
                // order.
                if (htSubNode != null)
                    CreateXmlElementWithSubNode(XmlFile, xmlDoc, xmlElement, htSubNode);
                xmlNode.AppendChild(xmlElement);
                xmlDoc.Save(XmlFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Updates the children of the first node that the fatherNode XPath selects (see
        /// UpdateAllNode) and saves the file.
        /// </summary>
        public bool UpdateNode(String XmlFile, String fatherNode, Hashtable htAtt, Hashtable htSubNode)
        {
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.Load(XmlFile);
                xmlNode = xmlDoc.SelectSingleNode(fatherNode);
                // Only the direct children of the matched node are updated; see UpdateAllNode.
                UpdateAllNode(xmlNode.ChildNodes, htAtt, htSubNode);
                xmlDoc.Save(XmlFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Removes every child of the first node that the fatherNode XPath selects and saves the file.
        /// </summary>
        public bool DeleteNodes(String XmlFile, String fatherNode)
        {
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.Load(XmlFile);
                xmlNode = xmlDoc.SelectSingleNode(fatherNode);
                // Removes all child nodes, including text and comment nodes, but keeps the
                // parent's own attributes.
                while (xmlNode.HasChildNodes)
                    xmlNode.RemoveChild(xmlNode.FirstChild);
                xmlDoc.Save(XmlFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Takes an XPath; a missing node or attribute makes the lookup throw, and the exception
        /// reaches the caller.
        /// </summary>
        public static String XmlReadNodeAttributeValue(String filePath, String node, String attribute)
        {
            var doc = new XmlDocument();
            doc.Load(filePath);
            string val = doc.SelectSingleNode(node).Attributes[attribute].Value;
            return val;
        }
        public static string GetNodeInfoByNodeName(String filePath, string nodeName)
        {
            var doc = new XmlDocument();
            doc.Load(filePath);
            // Returns the inner markup, with child tags included, not just the text.
            return doc.SelectSingleNode(nodeName).InnerXml.ToString();
        }
        public String[] ReadAllChildallValue(string node, string filePath)
        {
            String[] resultArray = null;
            XmlDocument doc = new XmlDocument();

            doc.Load(filePath);
            // Matches the first element with that tag name anywhere in the document, not an XPath.
            XmlNode nodeSelect = doc.GetElementsByTagName(node)[0];
            XmlNodeList nodeall = nodeSelect.ChildNodes;
            XmlAttribute xmlAtt;

            resultArray = new string[nodeall.Count];
            for (int i = 0; i < nodeall.Count; i++)
            {
                string str = "";
                // Each entry is the selected node's first attribute value (if any), a space, and
                // the text of the i-th child's first child; <list
                // id="a"><item><n>x</n></item></list> yields "a x", and without the attribute "
                // x".
                xmlAtt = nodeSelect.Attributes.Count > 0 ? nodeSelect.Attributes[0] : null;
                if (xmlAtt != null)
                    str += xmlAtt.Value;
                str = str + " " + nodeall.Item(i).ChildNodes[0].InnerText;
                resultArray[i] = str;
            }
            return resultArray;
        }
        public XmlNodeList ReadAllChild(string node, string filePath)
        {
            if (!File.Exists(filePath))
            {
                // A missing file gives null rather than an exception.
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            XmlNode nodeSelect = doc.GetElementsByTagName(node)[0];
            return nodeSelect.ChildNodes;
        }
        private void CreateXmlElementWithAtt(XmlElement xmlElement, Hashtable htAtt)
        {
            // Keys must be strings; each value is written through ToString.
            foreach (string key in htAtt.Keys)
            {
                XmlAttribute xmlAtt = xmlDoc.CreateAttribute(key);
                xmlAtt.Value = htAtt[key].ToString();
                xmlElement.Attributes.Append(xmlAtt);
            }
        }
        private void CreateXmlElementWithSubNode(string XmlFile, XmlDocument doc, XmlElement xmlElement, Hashtable htSubNode)
        {
            foreach (string key in htSubNode.Keys)
            {
                XmlElement subElement = doc.CreateElement(key);
                subElement.InnerText = htSubNode[key].ToString();
                xmlElement.AppendChild(subElement);
            }
        }

        /// <summary>
        /// For each node, only attributes it already has are changed, and none are added; for each
        /// child node, the first htSubNode key equal to its name replaces its text.
        /// </summary>
        private void UpdateAllNode(XmlNodeList xnl, Hashtable htAtt, Hashtable htSubNode)
        {
            foreach (XmlNode xn in xnl)
            {
                if (xn.Attributes != null)
                {
                    foreach (XmlAttribute xa in xn.Attributes)
                    {
                        // The Hashtable indexer returns null for an absent key, so that test
                        // detects the key; a key mapped to null also leaves the attribute
                        // unchanged.
                        if (htAtt[xa.Name] != null)
                        {
                            xa.Value = htAtt[xa.Name].ToString();
                        }
                    }
                }
                foreach (XmlNode xn2 in xn.ChildNodes)
                {
                    foreach (string key in htSubNode.Keys)
                    {
                        if (xn2.Name == key)
                        {
                            xn2.InnerText = htSubNode[key].ToString();
                            // One match is enough, since later keys cannot share the same name.
                            break;
                        }
                    }
                }
            }
        }
    }
}
