/*
 * Describes one home menu entry, with Id, Title and IconKey stored as XML attributes.
 */
using PelneZa.Enums;
using PelneZa.ViewModels;
using System.Windows.Media;
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class HomeMenuInfo
    {
        [XmlAttribute]
        public HomeMenuType Id { get; set; }

        [XmlAttribute]
        public string Title { get; set; }
        [XmlAttribute]
        public string IconKey { get; set; }

        /// <summary>
        /// Not serialized, so it stays null after loading.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Geometry Icon { get; set; }
    }
}
