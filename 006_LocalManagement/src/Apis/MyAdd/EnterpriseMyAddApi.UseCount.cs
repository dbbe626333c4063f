/*
 * Sends a use-count increment for one resource to the enterprise web service, choosing the
 * endpoint and body field by whether the resource is online, and returns whether the response
 * reports success.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Interfaces;
using Newtonsoft.Json;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        public async Task<bool> IncrementUseCountAsync(int id, bool isOnline)
        {
            string url;
            if (isOnline)
            {
                url = UrlMyAddEnterprise.UpdateDownResUseCount;
            }
            else
            {
                url = UrlMyAddEnterprise.UpdateLocalResUseCount;
            }

            // The same id goes under a different field name for each endpoint: id for online
            // resources, wallpaperId for local ones.
            object content;
            if (isOnline)
            {
                content = new
                {
                    id = id,
                };
            }
            else
            {
                content = new
                {
                    wallpaperId = id,
                };
            }

            var result = await GlobalInfo.Web.PostAsync<WebResult>(url, content, true);
            return result.IsOk;
        }
    }
}
