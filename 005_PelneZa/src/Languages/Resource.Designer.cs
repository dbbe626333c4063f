namespace PelneZa.Languages {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelneZa.Languages.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写當前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 取消 的本地化字符串。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 评论 的本地化字符串。
        /// </summary>
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 确认 的本地化字符串。
        /// </summary>
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 优惠赠送卷 的本地化字符串。
        /// </summary>
        public static string Coupons {
            get {
                return ResourceManager.GetString("Coupons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载数 的本地化字符串。
        /// </summary>
        public static string DownloadCoins {
            get {
                return ResourceManager.GetString("DownloadCoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 储存空间 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_AssetsTitle {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_AssetsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 企业认证 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_AssignmentTitle {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_AssignmentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 会员 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_Member {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 消息 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_Message {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 官方网站 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_OfficialWebsiteTitle {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_OfficialWebsiteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已链接 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_StorageConnect {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_StorageConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 您已经成功的链接到本地储存服务 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_StorageConnectTips {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_StorageConnectTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 您还未链接到本地储存服务 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_StorageUnconnectTips {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_StorageUnconnectTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 切换 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_Switch {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_Switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 企业摘要 的本地化字符串。
        /// </summary>
        public static string EnterpriseSummaryView_Title {
            get {
                return ResourceManager.GetString("EnterpriseSummaryView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 粉丝 的本地化字符串。
        /// </summary>
        public static string Fans {
            get {
                return ResourceManager.GetString("Fans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关注 的本地化字符串。
        /// </summary>
        public static string Follow {
            get {
                return ResourceManager.GetString("Follow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 获取验证码 的本地化字符串。
        /// </summary>
        public static string GetVerification {
            get {
                return ResourceManager.GetString("GetVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 获取语音验证码 的本地化字符串。
        /// </summary>
        public static string GetVoiceVerification {
            get {
                return ResourceManager.GetString("GetVoiceVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 赞一下 的本地化字符串。
        /// </summary>
        public static string Like {
            get {
                return ResourceManager.GetString("Like", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动登录 的本地化字符串。
        /// </summary>
        public static string LoginView_AutoLogin {
            get {
                return ResourceManager.GetString("LoginView_AutoLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 忘记？ 的本地化字符串。
        /// </summary>
        public static string LoginView_Forgot {
            get {
                return ResourceManager.GetString("LoginView_Forgot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上次使用： 的本地化字符串。
        /// </summary>
        public static string LoginView_LastUseType {
            get {
                return ResourceManager.GetString("LoginView_LastUseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 账号 的本地化字符串。
        /// </summary>
        public static string LoginView_NumberInputWatermark {
            get {
                return ResourceManager.GetString("LoginView_NumberInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string LoginView_PasswordInputWatermark {
            get {
                return ResourceManager.GetString("LoginView_PasswordInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手机登录 的本地化字符串。
        /// </summary>
        public static string LoginView_PhoneLoginTabItem {
            get {
                return ResourceManager.GetString("LoginView_PhoneLoginTabItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 先输入手机号码获取验证码 的本地化字符串。
        /// </summary>
        public static string LoginView_PhoneRegisterTabItemTips {
            get {
                return ResourceManager.GetString("LoginView_PhoneRegisterTabItemTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 手机 的本地化字符串。
        /// </summary>
        public static string LoginView_PhoneType {
            get {
                return ResourceManager.GetString("LoginView_PhoneType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 QQ登录 的本地化字符串。
        /// </summary>
        public static string LoginView_QQType {
            get {
                return ResourceManager.GetString("LoginView_QQType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 记住密码 的本地化字符串。
        /// </summary>
        public static string LoginView_RemembePassword {
            get {
                return ResourceManager.GetString("LoginView_RemembePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ID 的本地化字符串。
        /// </summary>
        public static string LoginView_UidInputWatermark {
            get {
                return ResourceManager.GetString("LoginView_UidInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ID登录 的本地化字符串。
        /// </summary>
        public static string LoginView_UidLoginTabItem {
            get {
                return ResourceManager.GetString("LoginView_UidLoginTabItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用QQ扫码登录 的本地化字符串。
        /// </summary>
        public static string LoginView_UseQQQR {
            get {
                return ResourceManager.GetString("LoginView_UseQQQR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 登录成功之后表示您已经同意《用户协议》 的本地化字符串。
        /// </summary>
        public static string LoginView_UserAgreement {
            get {
                return ResourceManager.GetString("LoginView_UserAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 用户协议 的本地化字符串。
        /// </summary>
        public static string LoginView_UserAgreementLabel {
            get {
                return ResourceManager.GetString("LoginView_UserAgreementLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用微信扫码登录 的本地化字符串。
        /// </summary>
        public static string LoginView_UseWechatQR {
            get {
                return ResourceManager.GetString("LoginView_UseWechatQR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 微信 的本地化字符串。
        /// </summary>
        public static string LoginView_WechatType {
            get {
                return ResourceManager.GetString("LoginView_WechatType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 欢迎 的本地化字符串。
        /// </summary>
        public static string LoginView_Welcome {
            get {
                return ResourceManager.GetString("LoginView_Welcome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请使用您已注册的手机号或者网站ID登录 的本地化字符串。
        /// </summary>
        public static string LoginView_WelcomeTips {
            get {
                return ResourceManager.GetString("LoginView_WelcomeTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大化 的本地化字符串。
        /// </summary>
        public static string Maximize {
            get {
                return ResourceManager.GetString("Maximize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最小化 的本地化字符串。
        /// </summary>
        public static string Minimize {
            get {
                return ResourceManager.GetString("Minimize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 充值 的本地化字符串。
        /// </summary>
        public static string Recharge {
            get {
                return ResourceManager.GetString("Recharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 经验数 的本地化字符串。
        /// </summary>
        public static string RenderCoins {
            get {
                return ResourceManager.GetString("RenderCoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 还原 的本地化字符串。
        /// </summary>
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 账号 的本地化字符串。
        /// </summary>
        public static string SecurityCenterView_NumberInputWatermark {
            get {
                return ResourceManager.GetString("SecurityCenterView_NumberInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 密码 的本地化字符串。
        /// </summary>
        public static string SecurityCenterView_PasswordInputWatermark {
            get {
                return ResourceManager.GetString("SecurityCenterView_PasswordInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 验证码 的本地化字符串。
        /// </summary>
        public static string SecurityCenterView_VerificationInputWatermark {
            get {
                return ResourceManager.GetString("SecurityCenterView_VerificationInputWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 为了您的财产安全 请进行账户二级风控认证验证 的本地化字符串。
        /// </summary>
        public static string SecurityCenterView_WelcomeTips {
            get {
                return ResourceManager.GetString("SecurityCenterView_WelcomeTips", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创作经验入口 的本地化字符串。
        /// </summary>
        public static string SummaryView_ArtWorkEntrance {
            get {
                return ResourceManager.GetString("SummaryView_ArtWorkEntrance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 美图馆 的本地化字符串。
        /// </summary>
        public static string SummaryView_ArtWorkTitle {
            get {
                return ResourceManager.GetString("SummaryView_ArtWorkTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 管理后台 的本地化字符串。
        /// </summary>
        public static string SummaryView_Backstage {
            get {
                return ResourceManager.GetString("SummaryView_Backstage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联系平台客服 的本地化字符串。
        /// </summary>
        public static string SummaryView_ContactService {
            get {
                return ResourceManager.GetString("SummaryView_ContactService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 退出登录 的本地化字符串。
        /// </summary>
        public static string SummaryView_Logout {
            get {
                return ResourceManager.GetString("SummaryView_Logout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 抽奖记录 的本地化字符串。
        /// </summary>
        public static string SummaryView_Lottery {
            get {
                return ResourceManager.GetString("SummaryView_Lottery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 美图管理入口 的本地化字符串。
        /// </summary>
        public static string SummaryView_ManageEntrance {
            get {
                return ResourceManager.GetString("SummaryView_ManageEntrance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 充值账号 的本地化字符串。
        /// </summary>
        public static string SummaryView_Recharge {
            get {
                return ResourceManager.GetString("SummaryView_Recharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 充值相关 的本地化字符串。
        /// </summary>
        public static string SummaryView_RechargeRelated {
            get {
                return ResourceManager.GetString("SummaryView_RechargeRelated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 签到 的本地化字符串。
        /// </summary>
        public static string SummaryView_Signin {
            get {
                return ResourceManager.GetString("SummaryView_Signin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 切换账号 的本地化字符串。
        /// </summary>
        public static string SummaryView_Switch {
            get {
                return ResourceManager.GetString("SummaryView_Switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 美图入口 的本地化字符串。
        /// </summary>
        public static string SummaryView_Title {
            get {
                return ResourceManager.GetString("SummaryView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 投稿美图入口 的本地化字符串。
        /// </summary>
        public static string SummaryView_UploadEntrance {
            get {
                return ResourceManager.GetString("SummaryView_UploadEntrance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查看 的本地化字符串。
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 提现数 的本地化字符串。
        /// </summary>
        public static string WithdrawalsCoins {
            get {
                return ResourceManager.GetString("WithdrawalsCoins", resourceCulture);
            }
        }
    }
}
