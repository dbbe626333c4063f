namespace PelneZa.ViewModels.UserViewModels
{
    /// <summary>
    /// 当前登录的用户（<see cref="GlobalInfo.UserInfo"/>）
    /// </summary>
    public class UserViewModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 密码（设置到 GlobalInfo.UserInfo 时由 Base64 解开）
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// 用户标识Token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 刷新用的 token
        /// </summary>
        public string refresh_token { get; set; }

        /// <summary>
        /// 只能用金币充值
        /// </summary>
        public bool IsCoinOnly { get; set; }

        public string UserId => userId;

        /// <summary>
        /// 用户名
        /// </summary>
        public string user_name { get; set; }

        /// <summary>
        /// 已登录（有 token）
        /// </summary>
        public bool IsLogin => !string.IsNullOrEmpty(token);

        /// <summary>
        /// 已绑定灵感站账号
        /// </summary>
        public bool IsBindZhuoHu { get; set; }

        /// <summary>
        /// 可以上传资源（企业成员）
        /// </summary>
        public bool CanUpload { get; set; }

        /// <summary>余额等账户数据</summary>
        public int YShow { get; set; }
        public int JcBalance { get; set; }
        public int Balance { get; set; }

        /// <summary>实名</summary>
        public string RealName { get; set; }

        /// <summary>
        /// 当前用户是否券商：登录返回的账户数据（SigninData）不含券商身份，所以不是
        /// </summary>
        public System.Threading.Tasks.Task<bool> IsCurrentDecoder() => System.Threading.Tasks.Task.FromResult(false);
    }
}
