/*
 * Wraps the POST calls for pushing a resource, saving a machine remark, switching a machine's
 * online or top state, and pulling a page of the inspiration list. Each method builds a request
 * body and posts it to a UrlMyAdd endpoint through GlobalInfo.Web.PostAsync or HttpPostAsync, then
 * returns the WebResult, its IsOk flag or its data.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 个人端添加API接口
    /// </summary>
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 添加资源
        /// </summary>

        public async Task<WebResult> AddResource(SyncParamInfo paramInfo)
        {
            string url = "";
            var dic = paramInfo.GetDictionary();
            // Picks the endpoint by comparing the dictionary's entry count with the number of
            // public properties on paramInfo's runtime type. For example, 3 entries for 5
            // properties goes to the selective push URL, and 5 for 5 goes to the full push URL.
            if (dic.Count != paramInfo.GetType().GetProperties().Length)
            {
                url = UrlMyAdd.SelectivePushRes;
            }
            else
            {
                url = UrlMyAdd.PushRes;
            }
            return await GlobalInfo.Web.PostAsync<WebResult>(url, dic, true);
        }
        /// <summary>
        /// 保存机器备注
        /// </summary>
        /// <returns></returns>
        /// <param name="remark"></param>
        /// <param name="id"></param>
        public async Task<bool> SetComputerOnlineAndRemark(int id, string remark)
        {
            var res = await HttpPostAsync<WebResult>(UrlMyAdd.SetComputerRemark, new { ID = id, Remark = remark }, true);
            // Only the IsOk flag is returned, so any data in the response is discarded.
            return res.IsOk;
        }
        /// <summary>
        /// 修改机器人在线状态
        /// </summary>
        /// <returns></returns>
        /// <param name="id"></param>
        /// <param name="isOnline"></param>
        /// <param name="isSetTop"></param>
        public async Task<WebResult> SetComputerOnline(int id, bool isOnline, bool isSetTop)
        {
            // isOnline picks both the endpoint and the body field name: true sends
            // IsSetTopCollection and false sends IsAddSetTop. In both cases isSetTop is sent as 1
            // or 0.
            string url = isOnline ? UrlMyAdd.DownResTop : UrlMyAdd.LocalResTop;

            object arg = null;
            if (isOnline)
            {
                arg = new { ID = id, IsSetTopCollection = isSetTop ? 1 : 0 };
            }
            else
            {
                arg = new { ID = id, IsAddSetTop = isSetTop ? 1 : 0 };
            }

            return await GlobalInfo.Web.PostAsync<WebResult>(url, arg, true);
        }

        public async Task<SyncInfo> PullInspirationCollection(int pageindex, int pagecount, int coll_id)
        {
            string url = UrlMyAdd.PullListInspiration;
            var data = new Dictionary<string, object>()
            {
                { nameof(pageindex),pageindex},
                { nameof(pagecount),pagecount}
            };
            // A coll_id of -1 leaves that key out, so only pageindex and pagecount are sent.
            // nameof makes each key the same as its parameter name.
            if (coll_id != -1)
            {
                data[nameof(coll_id)] = coll_id;
            }
            var res = await HttpPostAsync<WebResult<SyncInfo>>(url, data, true);
            // Stays null when the response is not OK, so callers get null instead of data.
            SyncInfo info = null;
            if (res.IsOk)
            {
                info = res.data;
            }
            return info;
        }
    }
}
