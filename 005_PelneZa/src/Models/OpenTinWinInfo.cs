/*
 * XML-serialized setting holding one flag, written as an attribute and true by default.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class OpenTinWinInfo
    {
        [XmlAttribute]
        public bool DetailDwonloadWin { get; set; } = true;
    }
}
