namespace SyviLix.Implements
{
    /// <summary>
    /// Texts of the sign-in dialogs.
    /// </summary>
    public static class StaticString
    {
        public const string INFO = "提示";
        public const string OK = "确定";
        public const string LOGIN = "登录";
        public const string NETWORK_ERROR = "网络连接失败，请检查网络";
        public const string LOGIN_MULTI_PERSONAL_ASCRIPTION_DESC = "该账号已在其他设备登录";
        public const string LOGIN_EXIST = "该账号已在其他设备登录";
        public const string ACCOUNT_EXPIRED = "账号已过期";
        public const string PASSWORD_ERROR = "密码错误";
        public const string CURRENT_ACCOUNT_PASSWORD_ERROR_APPEAR_PROTECTION_RULES = "当前账号密码错误次数过多，已触发保护规则";
        public const string ACCOUNT_EMAIL_ERROR = "账号或邮箱错误";
        public const string CURRENT_PERSONAL_ACCOUNT_BANNED = "当前个人账号已被封禁";
    }
}
