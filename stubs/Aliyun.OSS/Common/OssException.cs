// Stand-in for the Aliyun OSS SDK exception (not served): thrown by the stand-in OssClient for an error reply.
using System;
using System.Net;

namespace Aliyun.OSS.Common
{
    public class OssException : Exception
    {
        public OssException(string message, HttpStatusCode statusCode, Exception inner)
            : base(message, inner)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
