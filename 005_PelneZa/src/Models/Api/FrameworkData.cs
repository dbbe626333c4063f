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

        /// <summary>
        /// 能否安装："0" 重启，"1" 下载安装，"2" 不处理
        /// </summary>
        [XmlIgnore]
        public string CanInstall { get; set; }

        /// <summary>
        /// 安装包的下载地址与本地保存路径
        /// </summary>
        [XmlIgnore]
        public PackagePath PackagePath { get; set; }

        /// <summary>
        /// 安装包解压目录
        /// </summary>
        [XmlIgnore]
        public string ZipTempPath { get; set; }

        /// <summary>
        /// 安装时执行的命令（如 "before"）
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, object> CommandKeyMaps { get; set; }
    }
}
