/*
 * Wraps panorama-plan requests as async calls through the HTTP service returned by
 * BaseService.GetHttpService(). Each method packs its arguments into an anonymous object, posts it
 * to an address from a helper method or constant, and awaits a typed result. The methods share no
 * state and need no particular call order.
 */
using System;
using System.Threading.Tasks;
using PelneZa;
using Panorama.Models;

namespace Panorama.API
{
    /// <summary>
    /// 企业方案接口
    /// </summary>
    public partial class EnterprisePanorama : IPanorama
    {
        #region 获取方案类型列表

        /// <summary>
        /// 获取方案类型列表
        /// </summary>
        public async Task<WebResult<System.Collections.Generic.List<PanoramaType>>> getTypeList()
        {
            // Posts an empty object, so the request carries no filter, to the address returned by
            // PanoramaDetailUrl().
            return await BaseService.GetHttpService().PostAsync<WebResult<System.Collections.Generic.List<PanoramaType>>>(PanoramaDetailUrl(), new { }, true);
        }
        #endregion

        #region 取方案详细信息

        /// <summary>
        /// 取方案详细信息
        /// </summary>
        public async Task<PanoramaData> getInfo(int id)
        {
            var result = await BaseService.GetHttpService().PostAsync<WebResult<PanoramaData>>(EnterpriseMembersUrl(), new { id }, true);
            // Returns only the data member and drops the rest of the WebResult envelope, so
            // callers never see its other fields.
            return result.data;
        }
        #endregion

        #region 获取企业素材列表

        /// <summary>
        /// 获取企业上传的素材
        /// </summary>
        /// <param name="pageindex">页码</param>
        /// <param name="pagecount">每页数量</param>
        public async Task<WebResult<System.Collections.Generic.List<Footage>>> getFootageList(int pageindex, int pagecount)
        {
            // The anonymous object takes its member names from the parameters, so renaming
            // pageindex or pagecount renames the posted members.
            return await BaseService.GetHttpService().PostAsync<WebResult<System.Collections.Generic.List<Footage>>>(PanoramaLibraryUrl(), new { pageindex ,pagecount}, true);
        }
        #endregion

        #region 获取企业方案列表

        /// <summary>
        /// 获取企业方案列表
        /// </summary>
        /// <param name="pageindex">页码</param>
        /// <param name="pagecount">每页数量</param>
        public async Task<WebPageResult<PanoramaData>> getPanoramaList(string keyword,int typeid,int memberid,long starttime, long endtime, int pageindex, int pagecount)
        {
            // All seven arguments go into the posted object unchanged; the result is a
            // WebPageResult rather than a WebResult.
            return await BaseService.GetHttpService().PostAsync<WebPageResult<PanoramaData>>(TypeListUrl(), new { keyword,typeid ,memberid,starttime,endtime,pageindex, pagecount }, true);
        }
        #endregion

        #region 发布企业方案

        /// <summary>
        /// 发布企业方案 
        /// </summary>
        /// <param name="name">方案名称</param>
        /// <param name="typeid">方案类型ID</param>
        /// <param name="publishofficial">是否公开发布</param>
        /// <param name="publishprivate">是否企业内发布</param>
        /// <param name="uploadsource">方案来源</param>
        /// <param name="imgs">方案图集路径</param>
        /// <param name="progress">上传进度</param>
        public async Task<WebResult> newPanorama(string name, int typeid, bool publishofficial, bool publishprivate, int uploadsource, System.Collections.Generic.List<PanoramaDataImage> imgs, Action<double, int, int> progress)
        {
            // The images go out twice, in the form object and as the file array. A null imgs
            // becomes an empty file array, while the form object still holds null.
            return await BaseService.GetHttpService().PostFileAsync<WebResult>(PanoramaActionConst.newPanorama, new { name,typeid, publishofficial, publishprivate, uploadsource,imgs },imgs?.ToArray() ?? new PanoramaDataImage[] { }, progress);
        }
        #endregion
    }
}
