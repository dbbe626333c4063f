/*
 * Four async requests for panorama records, each posting to the API host and returning its
 * WebResult. The disaster call builds a form dictionary of ids plus optional flags; the others
 * send an empty request, a one-id dictionary or an id payload.
 */
using PelneZa;
using Panorama.Models.PersonalModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Panorama.Models;
using static PelneZa.HttpAsyncClient;
using static PelneZa.HttpClient;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        /// <summary> 删除灾情 </summary>
        public async Task<WebResult> DeleteDisasterAsync(List<int> ids,bool? publishofficial,bool? publishprivate,bool? displayphone)
        {
            // Ids are joined into one comma-separated field, so [3, 7] is sent as "3,7".
            var dic = new Dictionary<string, object>
            {
                {"id", string.Join(",", ids) }
            };
            // A null flag is left out of the request, so only supplied settings are sent; true
            // becomes "1" and false "0".
            if (publishofficial != null)
                dic.Add("publishofficial", (bool)publishofficial ? "1" : "0");
            if (publishprivate != null)
                dic.Add("publishprivate", (bool)publishprivate ? "1" : "0");
            if (displayphone != null)
                dic.Add("displayphone", (bool)displayphone ? "1" : "0");
            return await ApiHost.PostAsync<WebResult>(DisplaySettingUrl(), dic, true);
        }


        /// <summary> 获取已使用灾情列表 </summary>
        public async Task<WebResult> GetPanoramaListUsedAsync()
        {
            return await ApiHost.PostAsync<WebResult>(SavePanoramaInformationUrl(), new EmptyRequest(), true);
        }

        /// <summary> 获取单个灾情的二维码 </summary>
        public async Task<WebResult> GetPanoramaQrcodeAsync(int id)
        {
            // Unlike the other calls, this one posts to a literal path through Task.Run and omits
            // the third argument.
            return await Task.Run(()=>ApiHost.PostAsync("/api/panorama/panoramaQrcode", new Dictionary<string, object>
            {
                {"id", id },
            }));
        }

        public async Task<WebResult> PostPanoramaIdAsync(int id)
        {
            // The id is wrapped in an IdPayload<int> rather than a dictionary.
            return await ApiHost.PostAsync<WebResult>(TextAdUrl(), new IdPayload<int>(id), true);
        }
    }
}
