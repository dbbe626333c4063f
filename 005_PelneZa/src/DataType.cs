using System.ComponentModel;

namespace PelneZa
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// 3D模类型
        /// </summary>
        [Description("3D模")]
        Model = 1,

        /// <summary>
        /// 材质
        /// </summary>
        [Description("材质")]
        Material = 2,

        /// <summary>
        /// 光域网
        /// </summary>
        [Description("光域网")]
        Light= 3,

        /// <summary>
        /// 脚本
        /// </summary>
        [Description("脚本")]
        Script = 4,

        /// <summary>
        /// 贴图
        /// </summary>
        [Description("贴图")]
        Texture = 5,

        /// <summary>
        /// SU模
        /// </summary>
        [Description("SU模")]
        SU = 6,


        /// <summary>
        /// 灯光模型
        /// </summary>
        [Description("灯光")]
        LightCase = 7,

        /// <summary>
        /// 灵感
        /// </summary>
        [Description("灵感")]
        Inspiration = 20,

        /// <summary>
        /// 全景
        /// </summary>
        [Description("全景")]
        Panorama = 21
    }
}
