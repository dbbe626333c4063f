using PelneZa;
using Newtonsoft.Json;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Panorama.API
{
    /// <summary>
    /// 私人全景
    /// </summary>
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="typeid">类型</param>
        /// <param name="starttime">开始时间</param>
        /// <param name="endtime">结束时间</param>
        /// <param name="pageindex">页码</param>
        /// <param name="pagecount">数量</param>
        /// <returns></returns>
        public async Task<WebPageResult<PanoramaData>> GetPaging(string keyword, int typeid, long starttime, long endtime, int pageindex, int pagecount)
        {
            // The anonymous object's property names become the posted field names, so renaming
            // these parameters changes the request.
            return await Ky.AppWebService.PostAsync<WebPageResult<PanoramaData>>(PagingUrl(), new { keyword, typeid, starttime, endtime, pageindex, pagecount, }, true);
        }
        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="name"></param>
        /// <param name="typeid"></param>
        /// <param name="publishofficial"></param>
        /// <param name="publishprivate"></param>
        /// <param name="uploadsource"></param>
        /// <param name="imgs"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public async Task<WebResult> Create(string name, int typeid, bool publishofficial, bool publishprivate, int uploadsource, List<PanoramaDataImage> imgs, Action<double, int, int> progress)
        {
            // Runs CopyHelper.CopyPS on a thread-pool thread so the caller is not blocked. Any
            // progress callbacks it makes come from that thread, so UI updates inside them must be
            // marshalled back.
            return await Task.Run(() => CopyHelper.CopyPS(name, typeid, publishofficial, publishprivate, uploadsource, imgs, progress));
        }
        /// <summary>
        /// 删除或释放
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="release"></param>
        /// <returns></returns>
        public async Task<WebResult> Delete(List<int> ids, bool release)
        {
            // The ids are sent as one comma-separated string, so an empty list posts an empty
            // value. The release flag chooses the operation: true sends "release" and false sends
            // "remove".
            return await Ky.AppWebService.PostAsync<WebResult>(PublishToPrivateUrl(), new { ids = string.Join(",", ids), opertype = release ? "release" : "remove" }, true);
        }
    }
}
