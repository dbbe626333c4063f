/*
 * Deletes a user's collected items on the server: each static method posts its argument as a
 * one-property anonymous object to a fixed UrlMyAdd endpoint through the shared HttpLauncher
 * instance. DeleteInspiration reduces the reply to a success flag, while the other methods return
 * the full WebResult to the caller.
 */
using System;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.ViewModels.ControlPanel.MyAdd;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi : IMyAddApi
    {
        public static async Task<bool> DeleteInspiration(int coll_id)
        {
            // The reply is typed as WebResult<SyncResult>, but only IsOk is read, so the payload
            // is discarded.
            var result = await HttpLauncher.Instance.PostAsync<WebResult<SyncResult>>(UrlMyAdd.DeleteInspiration, new { coll_id });
            return result.IsOk;
        }

        /// <summary>
        /// 删除本地资源内容
        /// </summary>
        public static async Task<WebResult> DeleteLocalRes(string ids)
        {
            // The anonymous object's property name comes from the parameter, so the request field
            // is named ids.
            var down = (await HttpLauncher.Instance.PostAsync<WebResult>(UrlMyAdd.DeleteLocalRes, new { ids }));
            return down;
        }

        /// <summary>
        /// 删除线上资源内容
        /// </summary>
        public static async Task<WebResult> DelOnlineRes(string ids)
        {
            var down = (await HttpLauncher.Instance.PostAsync<WebResult>(UrlMyAdd.DelOnlineRes, new { ids }));
            return down;
        }

        /// <summary>
        /// 删除渲染器内容
        /// </summary>
        public static async Task<WebResult> DelRenderer(int id)
        {
            // Unlike the resource deletions, a renderer is addressed by one int id, not an ids
            // string.
            return (await HttpLauncher.Instance.PostAsync<WebResult>(UrlMyAdd.DelRenderer, new { id }));
        }

        /// <summary>
        /// 云端删除 支持批量
        /// </summary>
        public static async Task<WebResult> DeleteResCloudMark(string ids)
        {
            return (await HttpLauncher.Instance.PostAsync<WebResult>(UrlMyAdd.DeleteResCloudMark, new
            {
                ids
            }));
        }
    }
}
