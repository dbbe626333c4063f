/*
 * Sends delete and edit requests for enterprise resources, renderer templates, cloud marks and
 * tags as HTTP POSTs. Each method builds a client with Heatmap.CreateClient(Heatmap.Palette),
 * posts a typed body to an endpoint from UrlMyAddEnterprise, then awaits and returns the
 * WebResult. The methods share no instance state and can be called in any order.
 */
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.lyk.testyun;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        ///     删除资源
        /// </summary>
        public async Task<WebResult> DeleteEnterpriseResourcesAsync(string ids)
        {
            // The ids string goes as one value inside OnlineIdsBody, so the server gets it in a
            // single request rather than one request per id.
            var model = Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.DelOnlineRes,
                new OnlineIdsBody<string>(ids), true);
            WebResult data = await model;
            return data;
        }

        /// <summary>
        ///     删除渲染模板
        /// </summary>
        public async Task<WebResult> DeleteRendererAsync(int id)
        {
            var model =
                Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.DelRenderer,
                    new RendererIdBody<int>(id), true);
            WebResult data = await model;
            return data;
        }

        /// <summary>
        /// 删除团队的资源标签
        /// </summary>
        public async Task<WebResult> DeleteResCloudMark(string ids)
        {
            var model = Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.DeleteResCloudMark,
                new CloudMarkIdsBody<string>(ids), true);
            WebResult data = await model;
            return data;
        }

        /// <summary>
        /// Same pattern as the deletes above, with a single integer id wrapped in TagIdBody.
        /// </summary>
        public async Task<WebResult> DelTagAsync(int id)
        {
            var model =
                Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.DelTag,
                    new TagIdBody<int>(id), true);
            WebResult data = await model;
            return data;
        }

        /// <summary>
        /// Both id and newName travel in one RendererEditBody, and the server's WebResult is
        /// returned as is.
        /// </summary>
        public async Task<WebResult> EditRendererAsync(int id, string newName)
        {
            var model =
                Heatmap.CreateClient(Heatmap.Palette).PostAsync<WebResult>(UrlMyAddEnterprise.EditRenderer,
                    new RendererEditBody<int, string>(id, newName), true);
            WebResult data = await model;
            return data;
        }
    }
}
