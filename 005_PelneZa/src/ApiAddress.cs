namespace PelneZa
{
    /// <summary>
    /// 域名地址API
    /// </summary>
    public abstract class ApiAddress
    {
        /// <summary>
        /// 主域名
        /// </summary>
        public static string Main;

        /// <summary>
        /// 教鞭
        /// </summary>
        public static string Work;

        /// <summary>
        /// 用户
        /// </summary>
        public static string User;

        /// <summary>
        /// 客服
        /// </summary>
        public static string Service;

        /// <summary>
        /// 上传
        /// </summary>
        public static string Upload;

        /// <summary>
        /// 渲染
        /// </summary>
        public static string Render;

        /// <summary>
        /// 渲染3x(图片压缩)
        /// </summary>
        public static string Render3x;

        /// <summary>
        /// 工具箱
        /// </summary>
        public static string ToolBox;

        /// <summary>
        /// VR
        /// </summary>
        public static string VR;

        /// <summary>
        /// 谜语
        /// </summary>
        public static string Riddler;

        /// <summary>
        /// 静态站点
        /// </summary>
        public static string Static;

        /// <summary>
        /// 是否开启中间转发
        /// </summary>
        public static bool UseMiddleHttp = false;
    }
}
