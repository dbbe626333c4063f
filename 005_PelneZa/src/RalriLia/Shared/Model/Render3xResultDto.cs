/*
 * Wraps a response with a flag, code, message, typed Data and verify string.
 */
namespace RalriLia.Shared.Model
{
    public class Render3xResultDto<T>
    {
        /// <summary>
        /// Defaults to true whenever the value is never assigned.
        /// </summary>
        public bool ApiResult { get; set; } = true;
        public int ResultCode { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
        public string VerifyData { get; set; }
    }

    public class Render3xResultDto
        : Render3xResultDto<object>
    {
    }
}
