namespace SyviLix
{
    /// <summary>
    /// What a verification code (captcha) is requested for and how it is sent.
    /// </summary>
    public class GetCaptchaArgs
    {
        /// <summary>
        /// 手机号
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 区号
        /// </summary>
        public string AreaCode { get; set; }

        /// <summary>
        /// 验证码类型（请求的行为代码）
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 发送方式："voice" 为语音，其余为短信
        /// </summary>
        public string Method { get; set; }
    }
}
