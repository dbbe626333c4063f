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

        /// <summary>
        /// 灵感服务地址
        /// </summary>
        public static string ZhuoHu { get; set; }

        /// <summary>
        /// 个人空间地址
        /// </summary>
        public static string Spaces;

        /// <summary>
        /// 公共表情的地址
        /// </summary>
        public static string UploadPublicExpression;

        /// <summary>
        /// 充值页地址
        /// </summary>
        public static string Recharge;

        /// <summary>
        /// 网页登录时 token 参数的名称
        /// </summary>
        public static string TokenName;

        /// <summary>
        /// 网页登录时真实 token 参数的名称
        /// </summary>
        public static string RealTokenName;

        /// <summary>
        /// 网页快捷登录地址
        /// </summary>
        public static string QuickLogin;

        /// <summary>
        /// 网站地址
        /// </summary>
        public static string WebUrl;

        /// <summary>
        /// 参数名与值之间的等号
        /// </summary>
        public static string EqualSign = "=";

        /// <summary>
        /// 接口种类
        /// </summary>
        public enum ApiType
        {
            /// <summary>
            /// Values follow declaration order from zero, so Auto is 0 and SelfDefine is 3. Auto is
            /// also what an unassigned ApiType field holds. Inserting or reordering members changes
            /// any number already stored or compared against.
            /// </summary>
            Auto,
            ShJt11,
            Wss,
            /// <summary>
            /// Add new kinds after this member so existing values stay unchanged.
            /// </summary>
            SelfDefine
        }
    }
}
