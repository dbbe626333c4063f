/*
 * Wraps panorama and footage web calls: each method posts an anonymous object of parameters
 * through Common.GetWeb().PostAsync and hands back the parsed WebResult, its data, or a number
 * taken from it. Endpoints come from the class's URL helper methods, except footage, which builds
 * its URL from the site address in settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using Newtonsoft.Json;
using Panorama.Models;

namespace Panorama.API
{
    /// <summary>
    /// 全景实现类
    /// </summary>
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary>
        /// 根据全景id请求接口结果
        /// </summary>
        /// <param name="id">全景id</param>
        /// <returns>接口结果</returns>
        public async Task<WebResult> GetPanoramaResult(int id)
        {
            // Posts the id to the URL from CopyCountUrl and returns the whole result unchanged.
            var res = await Common.GetWeb().PostAsync<WebResult>(CopyCountUrl(), new { id = id }, true);
            return res;
        }

        /// <summary>
        /// 删除全景视频
        /// </summary>
        /// <param name="id">全景id</param>
        /// <returns></returns>
        public async Task<int> DeletePanorama(int id)
        {
            var res = await Common.GetWeb().PostAsync<WebResult>(CheckCompositingUrl(), new { id = id }, true);
            // Any null response or status other than 1 yields 0, the same value a successful call
            // whose data is 0 would give.
            if (res != null && res.status == 1)
            {
                // The data is read through its string form, so a non-numeric value throws
                // FormatException.
                return Convert.ToInt32(res.data.ToString());
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取全景类型列表
        /// </summary>
        /// <returns>全景类型列表</returns>
        public async Task<WebResult<List<PanoramaType>>> getpanoramatype()
        {
            // The empty object sends no parameters.
            var res = await Common.GetWeb().PostAsync<WebResult<List<PanoramaType>>>(PanoramaUploadUrl(), new { }, true);
            return res;
        }
        /// <summary>
        /// 获取全景数据
        /// </summary>
        /// <param name="id"> 全景id</param>
        /// <returns>全景数据</returns>
        public async Task<PanoramaData> getpanoramavideobaid(int id)
        {
            var res = await Common.GetWeb().PostAsync<WebResult<PanoramaData>>(PanoramaListUrl(), new { id = id }, true);
            return res.data;
        }

        /// <summary>
        /// Paging defaults to the first page with ten items per page.
        /// </summary>
        public async Task<WebResult<List<Footage>>> getfootage(int pageindex = 1, int pagecount = 10)
        {
            var res = await Common.GetWeb().PostAsync<WebResult<List<Footage>>>(Settings.instance.websiteaddress + "/api/footage/getfootage", new { pageindex = pageindex, pagecount = pagecount }, true);
            return res;
        }
    }
}
