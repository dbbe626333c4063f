using PelneZa;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Search suggestions for the home page search box.
    /// </summary>
    public class SearchInfoService
    {
        /// <summary>
        /// Suggestion path on the main API; a setting, default as named here.
        /// </summary>
        public static string SearchInfoPath { get; set; } = "api/search/info";

        /// <summary>
        /// The server's suggestions for the text; an empty list when the request fails.
        /// </summary>
        public async Task<IEnumerable<string>> GetSearchInfoAsync(string keyword)
        {
            try
            {
                var result = await GlobalInfo.Web.GetAsync<WebResult<List<string>>>(SearchInfoPath, new { keyword });
                if (result != null && result.IsOk && result.data != null)
                    return result.data;
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Error(e);
            }
            return new List<string>();
        }
    }
}
