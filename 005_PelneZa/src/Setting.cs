namespace PelneZa
{
    /// <summary>
    /// 登录与账户的设置
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// 已保存的登录数据，没有时为 null
        /// </summary>
        public static LoginInfo LoginData { get; set; }

        public static LoginInfo GetLgoinData() => LoginData;

        /// <summary>
        /// 账户数据
        /// </summary>
        public static AccountData AccountData { get; } = new AccountData();

        /// <summary>
        /// 配置文件中的键
        /// </summary>
        public static class Constant
        {
            /// <summary>
            /// 已安装插件的版本
            /// </summary>
            public const string SysPlugins = "SysPlugins";
        }
    }

    /// <summary>
    /// 账户数据
    /// </summary>
    public class AccountData
    {
        /// <summary>
        /// 优惠券
        /// </summary>
        public object Coupon { get; set; }
    }
}
