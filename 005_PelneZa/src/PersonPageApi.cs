using System.Threading.Tasks;
using Utils;
using PelneZa.Models;
using PelneZa.Implements.Api.DynamicMessage;
using PelneZa.Implements.Api.GeneralApi;
using PelneZa.Implements.Api.SearchReses;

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
        /// Each override returns a null Task rather than a Task holding null, so awaiting the
        /// result throws.
        /// </summary>
        public override Task<ResLstDto> GetOnlinePageForSearch(SearchResInfo search)
        {
            return null;
        }

        public override Task<ResLstDto> GetDownloadSearchKey(SearchResInfo search)
        {
            return null;
        }

        public override Task<ResLstDto> GetDownloadSearch(SearchResInfo search)
        {
            return null;
        }
    }
}
