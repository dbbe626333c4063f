using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 用户接口的请求辅助：地址在 <see cref="ApiAddress.User"/> 之下，已登录时带上 token
    /// </summary>
    public static class UserManagerApiExtensions
    {
        /// <summary>
        /// POST 到用户接口，返回其结果
        /// </summary>
        public static async Task<WebResult> Request(this IUserManagerApi api, string path, params (string, string)[] pars)
        {
            var text = await ApiClient.PostAsync(ApiAddress.User + path, Params(pars));
            return text.JsonTo<WebResult>() ?? WebResult.Failed(text);
        }

        /// <summary>
        /// 请求验证码；map 的每行为 {结果字段, 应答字段}：result 为状态，message 为消息
        /// </summary>
        public static async Task<WebResult> VerificationCode(this IUserManagerApi api, string token, string[,] map, string path, params (string, string)[] pars)
        {
            var text = await ApiClient.PostAsync(ApiAddress.User + path, Params(pars));
            JObject json;
            try
            {
                json = JObject.Parse(text);
            }
            catch (System.Exception e) when (text == null || e is Newtonsoft.Json.JsonReaderException)
            {
                return WebResult.Failed(text);
            }
            var result = new WebResult { data = json };
            for (int i = 0; i < map.GetLength(0); i++)
            {
                var value = json[map[i, 1]];
                if (value == null)
                    continue;
                if (map[i, 0] == "result")
                    result.status = value.ToObject<int>();
                else if (map[i, 0] == "message")
                    result.msg = value.ToString();
            }
            return result;
        }

        /// <summary>
        /// 用户接口的地址（带参数），给浏览器打开
        /// </summary>
        public static string UriBuilder(this IUserManagerApi api, string path, params (string, string)[] pars)
        {
            return (ApiAddress.User + path).ToParamString(Params(pars));
        }

        /// <summary>
        /// 当前用户使用的接口
        /// </summary>
        public static LykUser GetLykUser(this IUserManagerApi api) => new LykUser();

        private static Dictionary<string, object> Params((string, string)[] pars)
        {
            var dict = pars.ToDictionary(p => p.Item1, p => (object)p.Item2);
            if (!dict.ContainsKey("token") && !string.IsNullOrEmpty(GlobalInfo.UserToken))
                dict["token"] = GlobalInfo.UserToken;
            return dict;
        }
    }
}
