namespace PelneZa.Models.User
{
    /// <summary>
    /// 验证码的发送方式
    /// </summary>
    public enum VerifyType
    {
        语音 = 1,
        短信 = 2,
        邮箱 = 3
    }
}
