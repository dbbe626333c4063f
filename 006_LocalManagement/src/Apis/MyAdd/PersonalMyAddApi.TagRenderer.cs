/*
 * Wraps my-add tag and renderer edits, deletions and a collection picture lookup as POST requests.
 */
using PelneZa;
using LocalManagement.Models.Api.Inspiration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 我的添加相关操作
    /// </summary>
    public partial class PersonalMyAddApi : LocalManagement.Interfaces.IMyAddApi
    {
        public async Task<List<PictureInfo>?> DelSuiJiBuDaSource(int coll_id)
        {
            // Posts only the collection id and expects a picture list as response data.
            var res = await HttpPostAsync<WebResult<List<PictureInfo>>>(UrlMyAdd.GetResInspiration, new { coll_id }, true);

            // Failure yields null, not an empty list, so callers must null-check.
            return res.IsOk ? res.data : default;
        }

        public async Task<WebResult> DelTag(int id)
        {
            // Returns the WebResult unchecked; callers inspect its status.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.DelTag, new { id }, true);
        }

        public async Task<WebResult> EditRenderer(int id, string newName)
        {
            // Sends the new name in the "name" field.
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.EditRenderer, new { id, name = newName }, true);
        }

        public async Task<WebResult> EditTag(int id, string newName)
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAdd.EditTag, new { id, name = newName }, true);
        }
    }
}
