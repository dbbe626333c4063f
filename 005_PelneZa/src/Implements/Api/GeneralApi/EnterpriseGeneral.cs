/*
 * Fetches advertising and activity data from the work API. Each method builds a URL under
 * ApiAddress.Work's webapi/generalapi path, awaits a GET through the shared GlobalInfo.Web client
 * with null as the second argument, and returns the deserialized WebResult unchanged. The methods
 * share no state and can be called in any order.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PelneZa.Implements.Api.GeneralApi
{
     public class EnterpriseGeneral : IGeneral
     {
          /// <summary>
          /// 获取文字广告
          /// </summary>
          /// <param name="location"></param>
          /// <returns></returns>
          public async Task<WebResult<Advertising>> TextAd(string location)
          {
               // This empty instance is replaced by the awaited response, so callers get whatever
               // GetAsync returns.
               WebResult<Advertising> webResult = new WebResult<Advertising>();

               string url = $"{ApiAddress.Work}/webapi/generalapi/getad?location={location}";
               webResult = await GlobalInfo.Web.GetAsync<WebResult<Advertising>>(url, null);

               return webResult;
          }

          /// <summary>
          /// 获取视频广告
          /// </summary>
          /// <param name="location"></param>
          /// <returns></returns>
          public async Task<WebResult<MediaAdvertising>> MediaAd(string location)
          {
               WebResult<MediaAdvertising> webResult = new WebResult<MediaAdvertising>();

               // Same getad URL as TextAd. Only the target type differs, so the caller picks the
               // response shape by which method it calls.
               string url = $"{ApiAddress.Work}/webapi/generalapi/getad?location={location}";
               webResult = await GlobalInfo.Web.GetAsync<WebResult<MediaAdvertising>>(url, null);

               return webResult;
          }

          /// <summary>
          /// 获取顶部文字广告
          /// </summary>
          /// <returns></returns>
          public async Task<WebResult<Advertising>> TopTextAd()
          {
               WebResult<Advertising> webResult = new WebResult<Advertising>();

               // This endpoint takes no query parameter.
               string url = $"{ApiAddress.Work}/webapi/generalapi/GetTopTextAd";
               webResult = await GlobalInfo.Web.GetAsync<WebResult<Advertising>>(url, null);

               return webResult;
          }

          /// <summary>
          /// 获取活动广告
          /// </summary>
          /// <param name="id"></param>
          /// <returns></returns>
          public async Task<WebResult<Activity>> ActivityAd(int id)
          {
               WebResult<Activity> webResult = new WebResult<Activity>();

               // The id goes into the query as decimal text, so id 12 gives activity?id=12.
               string url = $"{ApiAddress.Work}/webapi/generalapi/activity?id={id}";
               webResult = await GlobalInfo.Web.GetAsync<WebResult<Activity>>(url, null);

               return webResult;
          }
     }
}
