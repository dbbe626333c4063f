/*
 * Fetches category lists for a data type and flattens them into CommonModel items. It also
 * repackages the general API's top text advert as a local AdvertInfo result. Style requests go
 * through GlobalInfo.Web using the URLs that PersonalUrl builds, so the endpoint chosen depends
 * only on the DataType passed in.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Apis
{
    /// <summary>
    /// 个人信息接口
    /// </summary>
    public abstract class PersonalApi
    {
        /// <summary>
        /// ShortVideo reads id/title pairs from an array nested under a "data" key, while Music and
        /// every other type read value/label pairs from a bare array. A response that is not IsOk
        /// gives an empty list.
        /// </summary>
        public static async Task<List<CommonModel>> GetStyleListAsync(DataType dataType)
        {
            List<CommonModel> list;
            string url;
            if (dataType == DataType.ShortVideo)
            {
                url = PersonalUrl.LightCaseStyle;
                var webResult = await GlobalInfo.Web.GetAsync<WebResult<object>>(url, null, true);
                list = new List<CommonModel>();
                if (webResult.IsOk)
                {
                    if (CoreUtil.TryGetProperty(webResult.data, "data", out List<object> jarr))
                    {
                        foreach (var jo in jarr)
                        {
                            // A missing id falls back to 0.
                            int id = CoreUtil.GetProperty(jo, "id", 0);
                            string title = CoreUtil.GetProperty<string>(jo, "title")!;
                            list.Add(new CommonModel(id, title, false, false, null, null));
                        }
                    }
                }
                return list;
            }
            else if (dataType == DataType.Music)
            {
                url = PersonalUrl.SuStyle;
            }
            else
            {
                url = PersonalUrl.Style;
            }
            // These endpoints return the list directly as data, so no inner "data" lookup is
            // needed here.
            var webResult2 = await GlobalInfo.Web.GetAsync<WebResult<List<object>>>(url, null, true);
            list = new List<CommonModel>();
            if (webResult2.IsOk)
            {
                foreach (var jo in webResult2.data)
                {
                    int id = CoreUtil.GetProperty(jo, "value", 0);
                    string title = CoreUtil.GetProperty<string>(jo, "label")!;
                    list.Add(new CommonModel(id, title, false, false, null, null));
                }
            }
            return list;
        }

        /// <summary>
        /// The text advert shown in each list header: the general API's top text advert.
        /// </summary>
        public static async Task<WebResult<LocalManagement.Models.V2.Api.AdvertInfo>> GetTextAdvertInfoAsync()
        {
            // A null response or null data yields a null info; status then falls back to 0 and msg
            // is passed through as is.
            var webResult = await LykApi.GetGeneralApi().TopTextAd();
            var ad = webResult?.data;
            var info = ad == null ? null : new LocalManagement.Models.V2.Api.AdvertInfo { ad_id = ad.Id, ad_content = ad.Content, place_id = ad.PlaceId, ad_link = ad.Link };
            return new WebResult<LocalManagement.Models.V2.Api.AdvertInfo>(webResult?.status ?? 0, webResult?.msg, info);
        }
    }
}
