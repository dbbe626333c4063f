namespace PelneZa.Assist
{
    /// <summary>
    /// 接口参数加密（DES，见 <see cref="EncryptHelp.DesEncrypt"/>）
    /// </summary>
    public static class DataSecretHelper
    {
        /// <summary>
        /// 接口参数的密钥：真实的密钥不在代码中，这里是占位值
        /// </summary>
        public static string WebParam { get; set; } = "<WEB_PARAM_KEY>";

        public static string Encrypt(string data, string key) => EncryptHelp.DesEncrypt(data, key);
    }
}
