namespace RalriLia.Shared.Model
{
    /// <summary>
    /// Envelope returned by the render service. ApiResult and ResultCode report the outcome, and T
    /// types the Data payload.
    /// </summary>
    public class Render3xResultDto<T>
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool ApiResult { get; set; }

        /// <summary>
        /// 返回结果标志
        /// </summary>
        public int ResultCode { get; set; }

        /// <summary>
        /// 异常描述
        /// </summary>
        public string Message { get; set; } = null!;


        public T Data { get; set; } = default!;

        /// <summary>
        /// 验证数据
        /// </summary>
        public string VerifyData { get; set; } = null!;
    }

    /// <summary>
    /// Non-generic form whose Data is object, for callers that don't need a typed payload.
    /// </summary>
    public class Render3xResultDto : Render3xResultDto<object>
    {

    }
}
