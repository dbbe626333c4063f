/*
 * A generic reply envelope with a success flag, a result code, a message, a typed payload and a
 * verification string.
 */
using System;

namespace RalriLia.Shared.Model
{
    public class Render3xResultDto<T>
    {
        public Boolean ApiResult { get; set; }

        //200正常  400参数错误   401用户认证问题  403用户未登录或Session过期  其他错误
        public int ResultCode { get; set; }

        public String Message { get; set; }

        public T Data { get; set; }

        /// <summary>
        /// 校验字符串
        /// </summary>
        public String VerifyData { get; set; }
    }

    /// <summary>
    /// This form fixes the payload type to object; Api.OssMark deserializes into it and reads only
    /// ApiResult.
    /// </summary>
    public class Render3xResultDto : Render3xResultDto<Object>
    {
    }
}
