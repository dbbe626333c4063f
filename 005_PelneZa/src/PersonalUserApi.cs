/*
 * Wraps the user account endpoints of a remote API: sign-up, sign-in and sign-out, verification
 * codes, remote and frozen-account verification, phone and WeChat binding, password recovery,
 * assets and coupons. Each method turns its arguments into named string pairs and passes them,
 * with a relative "/api/user/..." path, to one of three helpers. VerificationCode is used by the
 * code senders, Request by calls that return a WebResult, and UriBuilder by methods that only
 * build a URL string for the caller to open. Setting ties the pieces together: its GetLgoinData
 * result gates the sign-in methods, and UseCoupon writes into Setting.AccountData.
 */
using System;
using System.Threading.Tasks;
using System.Web;
namespace PelneZa
{
    /// <summary>
    /// Implements IUserManagerApi with no fields of its own, so every call depends only on its
    /// arguments and on the shared state in Setting.
    /// </summary>
    public class PersonalUserApi : IUserManagerApi
    {
        /// <summary>
        /// 短信验证码
        /// </summary>
        /// <param name="token">令牌</param>
        /// <param name="areaCode">区号</param>
        /// <param name="number">手机号</param>
        /// <param name="behavior">行为代码</param>
        public async Task<WebResult> SMSVerificationCode(string token, string areaCode, string number, int behavior)
        {
            // Along with the token and path, the helper gets a two-column table whose rows pair
            // "result" with "code" and "message" with "message"; all five code senders pass the
            // same table. Integer arguments are sent as text, so behavior 3 goes out as "3".
            return await this.VerificationCode(token, new string[,] {
                { "result", "code" },
                { "message", "message" },
            }, "/api/user/sms-code", ("token", token), ("areaCode", areaCode), ("number", number), ("behavior", behavior.ToString()));
        }
        /// <summary>
        /// 语音验证码
        /// </summary>
        /// <param name="token">令牌</param>
        /// <param name="areaCode">区号</param>
        /// <param name="number">手机号</param>
        /// <param name="behavior">行为代码</param>
        public async Task<WebResult> VoiceVerificationCode(string token, string areaCode, string number, int behavior)
        {
            // Same call shape as SMSVerificationCode; only the path differs, so both share the
            // same argument names and table.
            return await this.VerificationCode(token, new string[,] {
                { "result", "code" },
                { "message", "message" },
            }, "/api/user/voice-code", ("token", token), ("areaCode", areaCode), ("number", number), ("behavior", behavior.ToString()));
        }

        /// <summary>
        /// 邮箱验证码
        /// </summary>
        /// <param name="token">令牌</param>
        /// <param name="email">邮箱</param>
        /// <param name="behavior">行为代码</param>
        public async Task<WebResult> EmailVerificationCode(string token, string email, int behavior)
        {
            // Sends email in place of areaCode and number; the token and behavior are handled as
            // in the phone variants.
            return await this.VerificationCode(token, new string[,] {
                { "result", "code" },
                { "message", "message" },
            }, "/api/user/email-code", ("token", token), ("email", email), ("behavior", behavior.ToString()));
        }
        /// <summary>
        /// 远程验证验证码
        /// </summary>
        /// <param name="token">令牌</param>
        /// <param name="ticket">票据</param>
        /// <param name="verifytype">验证类型</param>
        public async Task<WebResult> RemoteVerificationCode(string token, string ticket, int verifytype)
        {
            // Identifies the target by ticket and verifytype rather than by a phone number or
            // email address.
            return await this.VerificationCode(token, new string[,] {
                { "result", "code" },
                { "message", "message" },
            }, "/api/user/remote-code", ("token", token), ("ticket", ticket), ("verifytype", verifytype.ToString()));
        }
        /// <summary>
        /// 冻结验证验证码
        /// </summary>
        /// <param name="token">令牌</param>
        /// <param name="ticket">票据</param>
        /// <param name="verifytype">验证类型</param>
        public async Task<WebResult> FrozenVerificationCode(string token, string ticket, int verifytype)
        {
            // Differs from RemoteVerificationCode only in its path.
            return await this.VerificationCode(token, new string[,] {
                { "result", "code" },
                { "message", "message" },
            }, "/api/user/frozen-code", ("token", token), ("ticket", ticket), ("verifytype", verifytype.ToString()));
        }
        /// <summary>
        /// 远程验证
        /// </summary>
        /// <param name="ticket">远程验证票据</param>
        /// <param name="verifytype">验证类型</param>
        /// <param name="verifycode">验证码</param>
        public async Task<WebResult> RemoteVerification(string ticket, int verifytype, string verifycode)
        {
            // Takes no token. The code goes under the key "verifycode", while FrozenVerification,
            // PhoneBound, Registre and the password methods use "verify".
            return await this.Request("/api/user/remote-verification", ("ticket", ticket), ("verifytype", verifytype.ToString()), ("verifycode", verifycode));
        }
        /// <summary>
        /// 远程验证
        /// </summary>
        /// <param name="ticket">远程验证票据</param>
        public string WechatRemoteVerification(string ticket)
        {
            // Makes no request. It returns the URL built from the path and the ticket, and the
            // caller must open it for the WeChat step to happen.
            return this.UriBuilder("/api/user/wechat-remote-verification", ("ticket", ticket));
        }
        /// <summary>
        /// 冻结远恒验证
        /// </summary>
        /// <param name="ticket">远程验证票据</param>
        public string WechatVerification(string ticket)
        {
            return this.UriBuilder("/api/user/wechat-verification", ("ticket", ticket));
        }
        /// <summary>
        /// 冻结远恒验证
        /// </summary>
        /// <param name="userid">用户账号</param>
        /// <param name="verifytype">验证类型</param>
        /// <param name="verifyCode">验证码</param>
        public async Task<WebResult> FrozenVerification(string userid, int verifytype, string verifyCode)
        {
            // The account is named by userid rather than by a ticket, and the code is sent under
            // "verify".
            return await this.Request("/api/user/frozen-verification", ("userid", userid), ("verifytype", verifytype.ToString()), ("verify", verifyCode));
        }
        /// <summary>
        /// 微信绑定网址
        /// </summary>
        /// <param name="ticket">微信验证票据</param>
        public string WechatBound(string ticket)
        {
            // Builds a URL like the other WeChat methods. Binding finishes only when the caller
            // opens it.
            return this.UriBuilder("/api/user/wechat-bound", ("ticket", ticket));
        }
        /// <summary>
        /// 手机绑定
        /// </summary>
        /// <param name="userid">用户账号</param>
        /// <param name="areacode">区号</param>
        /// <param name="phone">手机号</param>
        /// <param name="verifytype">验证类型</param>
        /// <param name="verifyCode">验证码</param>
        public async Task<WebResult> PhoneBound(string userid, string areacode, string phone, int verifytype, string verifyCode)
        {
            // The phone parameter is sent under the key "number", which matches the name that
            // Registre and Signin use.
            return await this.Request("/api/user/phone-bound", ("userid", userid), ("areacode", areacode), ("number", phone), ("verifytype", verifytype.ToString()), ("verify", verifyCode));
        }
        /// <summary>
        /// 用户注册账号
        /// </summary>
        /// <param name="areaCode">手机号区号</param>
        /// <param name="number">手机号码</param>
        /// <param name="verifyCode">短信验证码</param>
        /// <param name="password">账号密码</param>
        public async Task<WebResult> Registre(string areaCode, string number, string verifyCode, string password)
        {
            return await this.Request("/api/user/registre", ("areaCode", areaCode), ("number", number), ("verify", verifyCode), ("password", password));
        }
        /// <summary>
        /// 使用密码登录账号
        /// </summary>
        /// <param name="number">手机号码</param>
        /// <param name="password">账号密码</param>
        public async Task<WebResult> Signin(string number, string password)
        {
            return await this.Request("/api/user/signin", ("number", number), ("password", password));
        }
        /// <summary>
        /// 使用UID和密码登录账号
        /// </summary>
        /// <param name="uid">账号ID</param>
        /// <param name="password">账号密码</param>
        public async Task<WebResult> UidSignin(string uid, string password)
        {
            return await this.Request("/api/user/uid-signin", ("uid", uid), ("password", password));
        }
        /// <summary>
        /// 退出登录账号
        /// </summary>
        public async Task<WebResult> Signout()
        {
            // Sends no arguments, so the helper must identify the session to close without any
            // values from this method.
            return await this.Request("/api/user/signout");
        }
        /// <summary>
        /// 远程登录
        /// </summary>
        public string WechatSignin()
        {

            // When GetLgoinData returns any non-null value, a session already exists and the empty
            // string means there is nothing to open. Callers must check for "" before using the
            // result as a URL.
            if (Setting.GetLgoinData() != null) return "";
            return this.UriBuilder("/api/user/wechat-signin");
        }
        /// <summary>
        /// 远程登录
        /// </summary>
        public string SocialSignin()
        {
            // The same guard as WechatSignin: the social sign-in URL is built only while no login
            // data is present.
            if (Setting.GetLgoinData() != null) return "";
            return this.UriBuilder("/api/user/social-signin");
        }
        /// <summary>
        /// 使用令牌登录账号
        /// </summary>
        public async Task<WebResult> TokenSignin()
        {
            // The guard is the reverse of the URL methods: the token request is sent only while
            // GetLgoinData is null.
            if (Setting.GetLgoinData() == null) return await this.Request("/api/user/token-signin");
            // When login data already exists, a freshly constructed WebResult comes back without
            // any network call. Its default state is whatever WebResult's constructor sets.
            return new WebResult();
        }
        /// <summary>
        /// 重新获取账户信息
        /// </summary>
        public async Task<WebResult> RefreshAccountData()
        {
            return await this.Request("/api/user/refresh-account-data");
        }
        /// <summary>
        /// 获取完整资产数据
        /// </summary>
        public async Task<WebResult> GetAssetData()
        {
            return await this.Request("/api/user/assets-data");
        }

        /// <summary>
        /// 通过手机号找回登录密码
        /// </summary>
        /// <param name="verifyType">验证代码获取方式，1语音，2短信</param>
        /// <param name="areaCode">区号</param>
        /// <param name="number">手机号</param>
        /// <param name="password">新密码</param>
        /// <param name="verifyCode">验证码</param>
        public async Task<WebResult> FindPasswordByPhone(int verifyType, string areaCode, string number, string password, string verifyCode)
        {
            // verifyType is sent as text, following the documented codes, so SMS (2) goes out as
            // "2" and voice (1) as "1".
            return await this.Request("/api/user/findpass-byphone", ("verifyType", verifyType.ToString()), ("areaCode", areaCode), ("number", number), ("password", password), ("verify", verifyCode));
        }
        /// <summary>
        /// 通过邮箱找回登录密码
        /// </summary>
        /// <param name="email">邮箱地址</param>
        /// <param name="password">新密码</param>
        /// <param name="verifyCode">验证码</param>
        public async Task<WebResult> FindPasswordByEmail(string email, string password, string verifyCode)
        {
            // The caller cannot choose verifyType here. It is fixed to the integer value of the
            // VerifyType member 邮箱, so the email path always sends that value as text.
            return await this.Request("/api/user/findpass-byemail", ("verifyType", ((int)Models.User.VerifyType.邮箱).ToString()), ("email", email), ("password", password), ("verify", verifyCode));
        }
        /// <summary>
        /// 获取优惠券列表
        /// </summary>
        /// <param name="state">优惠券状态</param>
        public async Task<WebResult<PageData<Models.Api.User.CouponData>>> CouponsList(int state)
        {
            var res = await this.Request("/api/user/coupons-list", ("state", state.ToString()));
            WebResult<PageData<Models.Api.User.CouponData>> result = new WebResult<PageData<Models.Api.User.CouponData>>();
            // Merge copies the untyped response into the typed result before Data is set, so a
            // failed call still carries the response's own outcome.
            result.Merge(res);
            if (res.Succeeded)
            {
                // PageData is built from the raw Data only on success. On failure Data keeps its
                // default value, so callers must check Succeeded before reading it.
                result.Data = new PageData<Models.Api.User.CouponData>(res.Data);
            }
            return result;
        }
        /// <summary>
        /// 领取优惠券
        /// </summary>
        public async Task<WebResult> ReceiveCoupon()
        {
            return await this.Request("/api/user/receive-coupon");
        }
        /// <summary>
        /// 使用优惠券
        /// </summary>
        /// <param name="id">优惠券ID</param>
        public async Task<bool> UseCoupon(int id)
        {
            var res = await this.Request("/api/user/use-coupon", ("id", id.ToString()));
            // A successful call writes the returned Data into the shared
            // Setting.AccountData.Coupon, so later readers of Setting see the updated coupon state
            // without refetching it.
            if (res.Succeeded) Setting.AccountData.Coupon = res.Data;
            // Only the success flag reaches the caller. The server's message and data on a failed
            // call are dropped at this point.
            return res.Succeeded;
        }
    }
}
