/*
 * Adds plugin identity and main-app version details to the shared upgrade fields. With
 * XmlSerializer, app_key, is_main and both main_app_version fields, plus the inherited version_id
 * and version_name, are written as XML attributes. AppId, ForceUpdate and Updater are left out of
 * the XML.
 */
using System.Xml.Serialization;

namespace PelneZa.Models.Api
{
    /// <summary>
    /// 插件网络升级响应
    /// </summary>
    public class PluginData : UpgradeBase
    {
        [XmlAttribute]
        public string app_key { get; set; }

        /// <summary>
        /// Both update flags below are XmlIgnore, so their values are not kept through an XML round
        /// trip.
        /// </summary>
        [XmlIgnore]
        public int need_update { get; set; }
        [XmlIgnore]
        public int need_update_main_app { get; set; }
        [XmlAttribute]
        public int is_main { get; set; }
        [XmlAttribute]
        public int main_app_version_id { get; set; }
        [XmlAttribute]
        public string main_app_version_name { get; set; }

        /// <summary>
        /// 插件应用编号
        /// </summary>
        [XmlIgnore]
        public string AppId { get; set; }

        /// <summary>
        /// 为 "force" 时强制升级
        /// </summary>
        [XmlIgnore]
        public string ForceUpdate { get; set; }

        /// <summary>
        /// 升级包
        /// </summary>
        [XmlIgnore]
        public Updater Updater { get; set; }
    }
}
