/*
 * Wraps the inspiration-image network calls: each method picks the enterprise or personal endpoint
 * from GlobalInfo.IsEnterprise and posts through GlobalInfo.Web.PostAsync. The list call also
 * switches to a search endpoint when a keyword is given; the tag call flattens loosely typed
 * results into (recId, name) pairs; the rename call posts a small anonymous body.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Apis.Inspiration
{
    public partial class InspirationApi : IInspirationApi
    {
        /// <summary>
        /// 获取灵感图列表
        /// </summary>
        public async Task<WebResult<PageData<InspirationApiInfo>>> InspirationListNetwork(InspirationListParamInfo paramInfo)
        {
            string url = "";
            // Enterprise accounts use the enterprise endpoints; others the personal ones.
            if (GlobalInfo.IsEnterprise)
            {
                url = UrlInspirationEnterprise.ResList;
                // No keyword keeps the plain list; any other value switches to the search endpoint.
                if (!string.IsNullOrEmpty(paramInfo.Keyword))
                {
                    url = UrlInspirationEnterprise.SearchResList;
                }
            }
            else
            {
                url = UrlInspiration.ResList;
                if (!string.IsNullOrEmpty(paramInfo.Keyword))
                {
                    url = UrlInspiration.SearchResList;
                }
            }

            // The same parameter dictionary goes to both the plain and the search endpoint, so the
            // keyword travels with the other paging fields.
            return await GlobalInfo.Web.PostAsync<WebResult<PageData<InspirationApiInfo>>>(url, paramInfo.GetDictionary(), true);
        }

        /// <summary>
        /// 获取灵感图标签列表
        /// </summary>
        public async Task<List<Tuple<int, string>>> InspirationTagListNetwork()
        {
            string url = GlobalInfo.IsEnterprise ? UrlInspirationEnterprise.TagList : UrlInspiration.TagList;
            // The tag request sends no body and reads each item as a plain object, because fields
            // are pulled out by name below.
            var result = await GlobalInfo.Web.PostAsync<WebResult<List<object>>>(url, null, true);
            List<Tuple<int, string>> list = new List<Tuple<int, string>>();
            // A failed call or null data gives an empty list rather than an error, so callers
            // cannot tell failure from having no tags.
            if (result.IsOk && result.data != null)
            {
                foreach (var t in result.data)
                {
                    // An item is skipped when either recId or name cannot be read as the requested
                    // type.
                    if (CoreUtil.TryGetProperty<int>(t, "recId", out int recId))
                    {
                        if (CoreUtil.TryGetProperty<string>(t, "name", out string name))
                        {
                            list.Add(Tuple.Create(recId, name));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 编辑标签
        /// </summary>
        public async Task<WebResult> InspirationEditClassNetwork(int classId,string newName)
        {
            string url = GlobalInfo.IsEnterprise ? UrlInspirationEnterprise.EditClassName : UrlInspiration.EditClassName;
            // The body reuses the recId and name field names that the tag list returns.
            return await GlobalInfo.Web.PostAsync<WebResult>(url, new { recId = classId, name = newName }, true);
        }
    }
}
