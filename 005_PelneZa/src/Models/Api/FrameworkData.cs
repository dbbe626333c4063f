using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelneZa.Models.Api
{
    public class FrameworkData : UpgradeBase
    {
        /// <summary>
        /// XmlSerializer skips this list, so it is empty or null after XML deserialization.
        /// </summary>
        [XmlIgnore]
        public List<string> boot_plugin_app_keys { get; set; }
    }
}
