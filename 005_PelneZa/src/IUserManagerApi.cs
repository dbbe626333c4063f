using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 用户管理接口：登录、注册、验证码、找回密码、优惠券
    /// </summary>
    public interface IUserManagerApi
    {
        Task<WebResult> SMSVerificationCode(string token, string areaCode, string number, int behavior);
        Task<WebResult> VoiceVerificationCode(string token, string areaCode, string number, int behavior);
        Task<WebResult> EmailVerificationCode(string token, string email, int behavior);
        Task<WebResult> RemoteVerificationCode(string token, string ticket, int verifytype);
        Task<WebResult> FrozenVerificationCode(string token, string ticket, int verifytype);
        Task<WebResult> RemoteVerification(string ticket, int verifytype, string verifycode);
        string WechatRemoteVerification(string ticket);
        string WechatVerification(string ticket);
        Task<WebResult> FrozenVerification(string userid, int verifytype, string verifyCode);
        string WechatBound(string ticket);
        Task<WebResult> PhoneBound(string userid, string areacode, string phone, int verifytype, string verifyCode);
        Task<WebResult> Registre(string areaCode, string number, string verifyCode, string password);
        Task<WebResult> Signin(string number, string password);
        Task<WebResult> UidSignin(string uid, string password);
        Task<WebResult> Signout();
        string WechatSignin();
        string SocialSignin();
        Task<WebResult> TokenSignin();
        Task<WebResult> RefreshAccountData();
        Task<WebResult> GetAssetData();
        Task<WebResult> FindPasswordByPhone(int verifyType, string areaCode, string number, string password, string verifyCode);
        Task<WebResult> FindPasswordByEmail(string email, string password, string verifyCode);
        Task<WebResult<PageData<Models.Api.User.CouponData>>> CouponsList(int state);
        Task<WebResult> ReceiveCoupon();
        Task<bool> UseCoupon(int id);
    }
}
