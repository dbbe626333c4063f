namespace PelneZa.Assist
{
    /// <summary>
    /// 接口的基地址
    /// </summary>
    public class ApiConfig
    {
        public static ApiConfig Instance { get; } = new ApiConfig();

        /// <summary>
        /// 脚本工具接口（MaxscriptsToolApi/…，在主接口地址之下）
        /// </summary>
        public string MaxScriptToolBaseUri => Url.Combine(ApiAddress.Main, "MaxscriptsToolApi");
    }
}
