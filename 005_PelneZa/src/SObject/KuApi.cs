using System.Collections.Generic;

namespace PelneZa.SObject
{
    /// <summary>
    /// 后台接口的一次请求：Add 依次接上路径的各段，Result 以当前用户的 token 同步 POST 到该路径（经 <see cref="GlobalInfo.Web"/>），应答转成 WebResult
    /// </summary>
    public class KuApi
    {
        private readonly List<string> segments = new List<string>();

        /// <summary>
        /// 开始一个请求；name 为接口族名（如 "Lottery"），路径只由 Add 的各段组成
        /// </summary>
        public static KuApi Instance(string name) => new KuApi();

        public KuApi Add(params string[] parts)
        {
            segments.AddRange(parts);
            return this;
        }

        public WebResult<T> Result<T>() => GlobalInfo.Web.Post<WebResult<T>>(string.Join("/", segments), new { token = GlobalInfo.UserToken });
    }
}
