/*
 * Supplies the enterprise version of the page resource queries. Online search posts the search
 * criteria to the enterprise search address through the shared web client. The two download
 * searches send no request and return an empty result.
 */
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PelneZa
{
    public class EnterpreisePageApi : PageApiBase
    {
        /// <summary>
        /// 在线资源
        /// </summary>
        public override async Task<PelneZa.Models.ResLstDto> GetOnlinePageForSearch(PelneZa.Models.SearchResInfo search)
        {
            // The null-conditional gives null instead of throwing when no envelope comes back.
            // Otherwise only the data payload reaches the caller, and any status in the envelope
            // is dropped.
            return (await GlobalInfo.Web.PostAsync<WebResult<PelneZa.Models.ResLstDto>>(Implements.Api.HomePage.EnterpreisePageUrl.search_res_list, search))?.data;
        }
        /// <summary>
        /// 按key搜索下载
        /// </summary>
        public override Task<PelneZa.Models.ResLstDto> GetDownloadSearchKey(PelneZa.Models.SearchResInfo search)
        {
            // Completes at once with a newly built result object, so callers get a non-null value
            // without a server call.
            return Task.FromResult(new PelneZa.Models.ResLstDto());
        }
        /// <summary>
        /// 按条件搜索下载
        /// </summary>
        public override Task<PelneZa.Models.ResLstDto> GetDownloadSearch(PelneZa.Models.SearchResInfo search)
        {
            return Task.FromResult(new PelneZa.Models.ResLstDto());
        }

    }
}
