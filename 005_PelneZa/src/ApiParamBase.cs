namespace PelneZa
{
    /// <summary>
    /// 对应接口的基类参数
    /// </summary>
    public class ApiParamBase
    {
        /// <summary>
        /// Inherited by every request parameter class, so each request carries the user token.
        /// </summary>
        public string user_token { get; set; }
    }
}
