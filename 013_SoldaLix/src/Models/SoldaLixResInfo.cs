using SoldaLix.Enums;

namespace SoldaLix.Models
{
    /// <summary>
    /// Describes one importable asset. Every property except CopyTextureMode starts at the type
    /// default: numbers at zero, strings at null. CopyTextureMode starts at 2 instead, so an
    /// instance built without setting it carries 2 rather than zero. OpenType, StyleId, RendererId
    /// and MaxVersion are plain ints with no range check here, so any value, including zero or
    /// negative, is accepted as set.
    /// </summary>
    public class SoldaLixResInfo
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 短名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 资源路径
        /// </summary>
        public string ResPath { get; set; }

        /// <summary>
        /// 图片URL
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 分类Id
        /// </summary>
        public int ClassifyId { get; set; }

        /// <summary>
        /// 分类名字
        /// </summary>
        public string ClassifyName { get; set; }

        /// <summary>
        /// 结果文件路径
        /// </summary>
        public string ResultFilePath { get; set; }

        /// <summary>
        /// 接收类型
        /// </summary>
        public int OpenType { get; set; }

        /// <summary>
        /// 图片来源
        /// </summary>
        public ImageSourceType ImageSourceType { get; set; }

        /// <summary>
        /// 材质ID
        /// </summary>
        public int StyleId { get; set; }

        /// <summary>
        /// 渲染器ID
        /// </summary>
        public int RendererId { get; set; }

        /// <summary>
        /// 复制贴图模式
        /// </summary>
        public int CopyTextureMode { get; set; } = 2;

        /// <summary>
        /// 选中的Max版本号
        /// </summary>
        public int MaxVersion { get; set; }
    }
}
