using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using PelneZa;
using RalriLia.Shared;
using RalriLia.Shared.Model;
using SyviLix.ViewModels.Message.ContentModel;

namespace SyviLix.Helper
{
    public static class HelperTools
    {
        /// <summary>
        /// 字节形式的文字转成字符串
        /// </summary>
        public static string Byte2String(JToken value)
        {
            return Encoding.UTF8.GetString(value.ToObject<byte[]>());
        }

        /// <summary>
        /// 消息里的值（数字或名称）转成枚举
        /// </summary>
        public static T ConvertType<T>(object value) where T : struct
        {
            if (value is string name)
                return (T)Enum.Parse(typeof(T), name, true);
            return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value));
        }

        /// <summary>
        /// 按发送者ID在企业成员中找到发送者
        /// </summary>
        public static FromerModel Find_Memeber_Bysender_id(string sender_id)
        {
            var webResult = GlobalInfo.Web.Post<WebResult<List<Member>>>(EnterpriceUrl.EnterpriceAllMemberUrl, new { token = GlobalInfo.UserToken });
            var member = webResult != null && webResult.IsOk ? webResult.data?.FirstOrDefault(m => m.user_id.ToString() == sender_id) : null;
            if (member == null)
                return null;
            return new FromerModel
            {
                Id = member.user_id,
                Name = member.real_name,
                Avatar = member.user_img
            };
        }
    }
}
