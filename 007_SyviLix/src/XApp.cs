using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelneZa;
using PelneZa.SObject;
using SyviLix.ViewModels.Lottery;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SyviLix
{
    /// <summary>
    /// 界面用的后台请求、推送与提示
    /// </summary>
    public static class XApp
    {
        /// <summary>
        /// 以当前用户的 token 和参数 POST 到 path（经 <see cref="GlobalInfo.Web"/>），应答的 data 以 JSON 文本交回
        /// </summary>
        public static async Task<WebResult<string>> WebSend(object sender, string path, Dictionary<string, dynamic> parameters = null)
        {
            var form = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
            form["token"] = GlobalInfo.UserToken;
            var reply = await GlobalInfo.Web.PostAsync<WebResult<JToken>>(path, form);
            var result = new WebResult<string> { data = reply.data?.ToString(Formatting.None) };
            result.Merge(reply);
            return result;
        }

        /// <summary>
        /// 推送新的余额
        /// </summary>
        public static void ShowBalance(Balance balance)
        {
            Notice.Instance.Send(new
            {
                msg_type = "lottery_balance",
                msg_content = balance
            });
        }

        /// <summary>
        /// 居中提示
        /// </summary>
        public static void Message(object sender, string message, MessageType type)
        {
            GlobalInfo.Tip.ShowCenterTip(message);
        }
    }
}
