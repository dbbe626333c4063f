using Newtonsoft.Json;
using PelneZa;
using System.Threading.Tasks;

namespace linè
{
    /// <summary>
    /// HTTP path of the share listing: posts the folder path to the listing endpoint and reads its JSON answer.
    /// </summary>
    public class RedirectHelper
    {
        public static RedirectHelper DicHelper { get; } = new RedirectHelper();

        public async Task<FirstPage.DownloadFileListResult> DownloadFileListAsync(string url, string resPath)
        {
            try
            {
                var json = await ApiClient.PostAsync(url, new { resPath });
                return JsonConvert.DeserializeObject<FirstPage.DownloadFileListResult>(json)
                    ?? new FirstPage.DownloadFileListResult { Message = "" };
            }
            catch (System.Exception ex)
            {
                return new FirstPage.DownloadFileListResult { Message = ex.Message };
            }
        }
    }
}
