using System;

namespace SyviLix.Models
{
    /// <summary>
    /// 一次接口请求的选项：地址（相对 WebBase.ApiUrl）、方法、请求 ID、是否加密
    /// </summary>
    public class WebApiOpts
    {
        public string Url { get; }

        public string Method { get; }

        public Guid RequestId { get; }

        public bool Encrypted { get; }

        public WebApiOpts(string url, string method, Guid requestId, bool encrypted)
        {
            Url = url;
            Method = method;
            RequestId = requestId;
            Encrypted = encrypted;
        }
    }
}
