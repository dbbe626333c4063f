/*
 * Sends batch resource edits, upload confirmations and inspiration deletions to a remote service.
 * Each method builds an anonymous payload, creates a client from Heatmap with its default profile,
 * and posts the payload to an address taken from UrlMyAdd. The batch and confirm calls hand back
 * the WebResult itself, while the two delete calls reduce the response to its IsOk flag.
 */
#pragma warning disable 1591
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Api.IOCP;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// 个人版接口
    /// </summary>
    public partial class PersonalMyAddApi : IMyAddApi
    {
        /// <summary>
        /// 批量设置
        /// </summary>
        /// <param name="editType"></param>
        /// <param name="editValue"></param>
        /// <param name="thingInfos"></param>
        /// <returns></returns>
        public async Task<WebResult> BatchSetResInfo(ResEditType editType, string editValue, params ThingInfo[] thingInfos)
        {
            // FpIds keeps only things whose Key passes IsAvailable, but ThingIds keeps every Id,
            // so the two comma lists can differ: three things with one unavailable key give three
            // ids and two keys. With no things, both are empty strings.
            var obj = new
            {
                EditType = (int)editType,
                EditValues = editValue,
                FpIds = string.Join(",", thingInfos.Where(c => c.Key.IsAvailable()).Select(c => c.Key)),
                ThingIds = string.Join(",", thingInfos.Select(c => c.Id))
            };
            return await Heatmap.CreateClient(Heatmap.DefaultProfile).PostAsync<WebResult>(UrlMyAdd.BatchSetResInfo, obj, true);
        }
        /// <summary>
        /// 确认上传
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<WebResult> ConfirmUpload(string ids)
        {
            // The ids string goes out unchanged under fp_ids, so the caller must already have
            // joined it in the form the service expects.
            var obj = new { fp_ids = ids };
            return await Heatmap.CreateClient(Heatmap.DefaultProfile).PostAsync<WebResult>(UrlMyAdd.ConfirmUpload, obj, true);
        }

        /// <summary>
        /// 删除一个灵感分类
        /// </summary>
        /// <param name="classId"></param>
        /// <returns></returns>
        public async Task<bool> DelOneInspirationClass(int classId)
        {
            var obj = new { id = classId };
            var res = await Heatmap.CreateClient(Heatmap.DefaultProfile).PostAsync<WebResult>(UrlMyAdd.DelClass, obj, true);
            // Only success is reported, so any error message in the response is lost to the
            // caller.
            return res.IsOk;
        }

        /// <summary>
        /// 删除某个集合的图片
        /// </summary>
        /// <param name="coll_id"></param>
        /// <returns></returns>
        public async Task<bool> DeleteInspirationImage(int coll_id, int index)
        {
            var obj = new { coll_id = coll_id, index = index };
            // The response is read as WebResult<SyncResult>, but only IsOk is returned and the
            // SyncResult is discarded.
            var res = await Heatmap.CreateClient(Heatmap.DefaultProfile).PostAsync<WebResult<SyncResult>>(UrlMyAdd.DeleteInspirationImage, obj, true);
            return res.IsOk;
        }
    }
}
