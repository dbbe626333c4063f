/*
 * Sends edit, delete and replace requests for works: each method posts a small anonymous object to
 * a URL from this class through the shared HttpClientDemo instance and returns the parsed
 * WebResult unchanged, keeping no state.
 */
using System.Linq;
using PelneZa;
using Panorama.Models;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using Panorama.Helper;
using Panorama.ViewModels;

namespace Panorama.API
{
    /// <summary>
    /// 个人全景
    /// </summary>
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary>
        /// 修改作品信息
        /// </summary>
        /// <param name="id">作品ID</param>
        /// <param name="name">名称</param>
        public async Task<WebResult> ModifyInfo(int id, string name)
        {
            // The id and new name are sent under their own property names to the address from
            // IgnoreUrl.
            var result = await HttpClientDemo.Instance.PostAsync<WebResult>(IgnoreUrl(),new
            {
                id,
                name
            }, true);
            return result;
        }

        /// <summary>
        /// 删除作品
        /// </summary>
        /// <param name="id">作品ID</param>
        public async Task<WebResult> Delete(int id)
        {
            // Only the single id is posted, to DeletePanoramaLibraryUrl.
            var result = await HttpClientDemo.Instance.PostAsync<WebResult>(DeletePanoramaLibraryUrl(), new { id }, true);
            return result;
        }
        
        /// <summary>
        /// 删除作品
        /// </summary>
        /// <param name="ids">作品id</param>
        public async Task<WebResult> DeleteList(List<int> ids)
        {
            // Ids travel as one comma-joined string, so [3, 7, 9] becomes "3,7,9"; an empty list
            // sends "", and a null list makes string.Join throw before any request.
            var result = await HttpClientDemo.Instance.PostAsync<WebResult>(CopyUrl(), new { idstr = string.Join(",", ids) }, true);
            return result;
        }

        /// <summary>
        /// 替换为历史图
        /// </summary>
        /// <param name="id">历史图ID</param>
        public async Task<WebResult> ReplaceHistory(int id)
        {
            // The history image id is posted to the address from DeleteUrl.
            var result = await HttpClientDemo.Instance.PostAsync<WebResult>(DeleteUrl(), new{ id = id }, true);
            return result;
        }
    }
}
