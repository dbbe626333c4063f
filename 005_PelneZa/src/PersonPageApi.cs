using System.Threading.Tasks;
using Utils;
using PelneZa.Models;
using PelneZa.Implements.Api.DynamicMessage;
using PelneZa.Implements.Api.GeneralApi;

namespace PelneZa
{
    /// <summary>
    /// Web页面请求Api
    /// </summary>
    public class PersonPageApi : PageApiBase
    {
        //单例模式
        internal static PersonPageApi CachedInstance = new PersonPageApi();


        /// <summary>
        /// Each override posts the search and returns the answer's data (null when there is no answer).
        /// </summary>
        public override async Task<ResLstDto> GetOnlinePageForSearch(SearchResInfo search)
        {
            return (await GlobalInfo.Web.PostAsync<WebResult<ResLstDto>>(PageUrl.search_res_list, search))?.data;
        }

        public override async Task<ResLstDto> GetDownloadSearchKey(SearchResInfo search)
        {
            return (await GlobalInfo.Web.PostAsync<WebResult<ResLstDto>>(PageUrl.keySearchDownload, search))?.data;
        }

        public override async Task<ResLstDto> GetDownloadSearch(SearchResInfo search)
        {
            return (await GlobalInfo.Web.PostAsync<WebResult<ResLstDto>>(PageUrl.searchDownload, search))?.data;
        }
    }
}
