/*
 * Version fields shared by upgrade responses: id and name become XML attributes, while the enforce
 * flag and update notes are skipped.
 */
using System.Xml.Serialization;

namespace PelneZa.Models.Api
{
    public class UpgradeBase
    {
        [XmlAttribute]
        public int version_id { get; set; }
        [XmlAttribute]
        public string version_name { get; set; }

        [XmlIgnore]
        public int is_enforce { get; set; }
        [XmlIgnore]
        public string update_info { get; set; }
    }
}
