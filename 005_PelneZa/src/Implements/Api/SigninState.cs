namespace PelneZa.Implements.Api
{
    /// <summary>
    /// Sign-in result codes returned by the server. Values are not contiguous: FAILED and SUCCESS
    /// are 0 and 1, the rest are large server-assigned codes, so match by exact value rather than
    /// range. The mild-freeze codes 101001006, 101001007, 101001009 and 101001010 each require a
    /// different verification or binding step.
    /// </summary>
    public class SigninState
    {
        /// <summary>
        /// 签名失败
        /// </summary>
        public const int FAILED = 0;

        /// <summary>
        /// 签名成功
        /// </summary>
        public const int SUCCESS = 1;

        /// <summary>
        /// 签名验证中
        /// </summary>
        public const int VERIFICATING = 366;

        /// <summary>
        /// 账号异常
        /// </summary>
        public const int ACCOUNTERROR = 101001004;

        /// <summary>
        /// 需要进行安全验证
        /// </summary>
        public const int SECURITYAUTHENTICATION = 101001008;

        /// <summary>
        /// 签名过期
        /// </summary>
        public const int SIGNININFORMATIONEXPIRED = 101019004;

        /// <summary>
        /// 重度冻结账户【解冻需要联系平台或者到对应分站解除】
        /// </summary>
        public const int SEVEREFREEZING = 101001005;

        /// <summary>
        /// 账户轻度冻结【验证微信】
        /// </summary>
        public const int MILDFREEZING_VERIFYWECHAT = 101001006;

        /// <summary>
        /// 账户轻度冻结【验证手机】
        /// </summary>
        public const int MILDFREEZING_VERIFYPHONENUMBER = 101001010;

        /// <summary>
        /// 账户轻度冻结【绑定微信】
        /// </summary>
        public const int MILDFREEZING_BINDWECHAT = 101001007;

        /// <summary>
        /// 账户轻度冻结【绑定手机】
        /// </summary>
        public const int MILDFREEZING_BINDPHONENUMBER = 101001009;
    }
}
