/*
 * Wraps four advertising and activity GET requests on the shared GlobalInfo.Web client, appending
 * a location or id to a fixed route and returning the WebResult wrapper unchanged.
 */
using System;
using System.Threading.Tasks;

namespace PelneZa.Implements.Api.GeneralApi
{
    public class PersonalGeneral : IGeneral
    {
        public async Task<WebResult<Advertising>> TextAd(string location)
        {
            return await GlobalInfo.Web.GetAsync<WebResult<Advertising>>("Ad/Text/Assign/" + location, null);
        }

        public async Task<WebResult<MediaAdvertising>> MediaAd(string location)
        {
            return await GlobalInfo.Web.GetAsync<WebResult<MediaAdvertising>>("Ad/Media/Assign/" + location, null);
        }

        public async Task<WebResult<Advertising>> TopTextAd()
        {
            return await GlobalInfo.Web.GetAsync<WebResult<Advertising>>("Ad/Text/Top", null);
        }

        public async Task<WebResult<Activity>> ActivityAd(int id)
        {
            // The id becomes part of the path, so id 7 requests Activity/Ad/7.
            return await GlobalInfo.Web.GetAsync<WebResult<Activity>>("Activity/Ad/" + id, null);
        }
    }
}
