using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        ///     删除资源
        /// </summary>
        public async Task<WebResult> DeleteEnterpriseResourcesAsync(string ids)
        {
            // Every call here goes through GlobalInfo.Web; the third argument to PostAsync is
            // passed as true in each case.
            var model = GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.DelOnlineRes,
                new OnlineIdsBody<string>(ids), true);
            // The request is started before the await, so it is already in flight when the task is
            // awaited; the service's reply is returned unchanged.
            WebResult data = await model;
            return data;
        }

        /// <summary>
        /// 删除团队的资源标签
        /// </summary>
        public async Task<WebResult> DeleteResCloudMark(string ids)
        {
            var model = GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.DeleteResCloudMark,
                new CloudMarkIdsBody<string>(ids), true);
            WebResult data = await model;
            return data;
        }

        /// <summary>
        /// Deletes one tag by its integer id.
        /// </summary>
        public async Task<WebResult> DelTagAsync(int id)
        {
            var model =
                GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.DelTag,
                    new TagIdBody<int>(id), true);
            WebResult data = await model;
            return data;
        }

    }
}
