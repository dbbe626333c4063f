using System.Xml.Serialization;

namespace PelneZa.Models
{
    /// <summary>
    /// Each flag defaults to true, so sources missing from an older file stay shown.
    /// </summary>
    public class ImagePanelElementSetting
    {

        /// <summary>
        /// 远程图片
        /// </summary>
        [XmlAttribute("BlnVR")]
        public bool VrEnabled { get; set; } = true;

        /// <summary>
        /// ID图片
        /// </summary>
        [XmlAttribute("BlnId")]
        public bool IdEnabled { get; set; } = true;


        /// <summary>
        /// 正品图片
        /// </summary>
        [XmlAttribute]
        public bool BlnGood { get; set; } = true;

        /// <summary>
        /// vip图片
        /// </summary>
        [XmlAttribute]
        public bool BlnVip { get; set; } = true;

        /// <summary>
        /// 本地图库图片
        /// </summary>
        [XmlAttribute]
        public bool BlnLocal { get; set; } = true;


        /// <summary>
        /// 工具图片
        /// </summary>
        [XmlAttribute]
        public bool BlnTool { get; set; } = true;

        /// <summary>
        /// 显示类型，批量显示时有效，0是筛选展示，1是全选展示
        /// </summary>
        [XmlAttribute]
        public int IntShowType { get; set; }

        /// <summary>
        /// 每项的高度
        /// </summary>
        [XmlAttribute]
        public int EleHeight { get; set; }

        /// <summary>
        /// 显示方式：1 大图，2 列表
        /// </summary>
        [XmlAttribute]
        public int ViewMode { get; set; } = 1;

        /// <summary>
        /// 显示资源信息
        /// </summary>
        [XmlAttribute]
        public bool IsShowResInfo { get; set; }
    }
}
