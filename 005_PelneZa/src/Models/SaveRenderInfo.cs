/*
 * XML-serialized record of three render strings, each written as an attribute rather than a child
 * element.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class SaveRenderInfo
    {
        [XmlAttribute]
        public string ModelRender { get; set; }
        [XmlAttribute]
        public string SURender { get; set; }
        [XmlAttribute]
        public string MatRender { get; set; }
    }
}
