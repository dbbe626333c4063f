/*
 * Sends two inspiration requests through the shared GlobalInfo.Web client: one moves a category
 * relative to other categories, and one registers a batch of images by hash, storage path and
 * size. Each method chooses the enterprise or the standard endpoint from GlobalInfo.IsEnterprise,
 * builds the request parameters and returns the posted result as it comes back.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace LocalManagement.Apis.Inspiration
{
    /// <inheritdoc />
    public partial class InspirationApi : IInspirationApi
    {
        /// <summary>
        /// 移动灵感类别
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="toClassId"></param>
        /// <param name="targetClassId"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public async Task<WebResult> MoveClass(int classId, int toClassId, int? targetClassId, string direction)
        {

            var reqParams = new Dictionary<string, object>
            {
                ["class_id"] = classId,
                ["to_class_id"] = toClassId,
                
            };

            // target_class_id is added only when a value is given, so without one the key is
            // absent rather than sent as null.
            if (targetClassId.HasValue)
                reqParams["target_class_id"] = targetClassId;

            reqParams["direction"] = direction;

            var url = GlobalInfo.IsEnterprise ? UrlInspirationEnterprise.MoveClass : UrlInspiration.MoveClass;

            var result = await GlobalInfo.Web.PostAsync<WebResult>(url, reqParams, true);

            return result;

        }

        /// <summary>
        /// 批量上传图片
        /// </summary>
        /// <param name="imgInfoList"></param>
        /// <returns></returns>
        public async Task<WebResult<Dictionary<string, Dictionary<string, int>>>> BatchUploadImg(List<List<ImgLocalInfo>> imgInfoList)
        {
            var paramList = new List<Dictionary<string, object>>();

            foreach (var item in imgInfoList)
            {
                // Each inner list describes one image: its first entry supplies the main image
                // fields and its last entry supplies the thumbnail fields. First() throws if an
                // inner list is empty.
                var first = item.First();
                var last = item.Last();

                var imgMap = new Dictionary<string, object>
                {
                    ["hash"] = first.Hash,
                    ["path"] = first.OssRelPath,
                    ["w"] = first.Width,
                    ["h"] = first.Height
                };

                // With a single entry, first and last are the same item, so no thumbnail fields
                // are sent. With three entries, the middle one is ignored.
                if (item.Count() > 1)
                {
                    imgMap["thumb_hash"] = last.Hash;
                    imgMap["thumb_path"] = last.OssRelPath;
                    imgMap["thumb_w"] = last.Width;
                    imgMap["thumb_h"] = last.Height;
                }

                paramList.Add(imgMap);

            }

            var url = GlobalInfo.IsEnterprise ? UrlInspirationEnterprise.UploadInfo : UrlInspiration.UploadInfo;

            // The whole image list is serialized to one JSON string and sent in the single props
            // parameter.
            var postParams = new
            {
                props = (JsonHelper.JsonSerializer(paramList))
            };

            var result = await GlobalInfo.Web.PostAsync<WebResult<Dictionary<string, Dictionary<string, int>>>>(url, postParams, true);

            return result;

        }
    }
}
