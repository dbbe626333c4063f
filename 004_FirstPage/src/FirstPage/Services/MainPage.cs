using FirstPage.Model;
using Newtonsoft.Json;
using PelneZa;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Share-link lookups of the download panel, through the backend (GlobalInfo.Web).
    /// </summary>
    public class MainPage
    {
        public static MainPage Instance { get; } = new MainPage();

        public class LanZouPathModel
        {
            public bool IsOk { get; set; }
            public string DownloadLink { get; set; }
            public string Password { get; set; }
        }

        /// <summary>
        /// The share link and password stored for a decoded resource path; IsOk false when there is none.
        /// </summary>
        public async Task<LanZouPathModel> GetBase64PathLanZouPathModel(string path)
        {
            var res = await GlobalInfo.Web.PostAsync<WebResult<LanZouPathModel>>("Common/Api/GetLanZouPath", new { path }, true);
            if (res == null || !res.IsOk || res.data == null)
                return new LanZouPathModel();
            res.data.IsOk = true;
            return res.data;
        }

        /// <summary>
        /// Details of the file behind a share link (DownURL is null when the link no longer works).
        /// </summary>
        public async Task<FileDetailInfo> GetFileInfoByLanZou(string link, string password, bool isFolder, int randomNum, bool withDownUrl)
        {
            var res = await GlobalInfo.Web.PostAsync<WebResult<FileDetailInfo>>("Common/Api/GetLanZouFileInfo", new { link, password, isFolder, randomNum, withDownUrl }, true);
            return res != null && res.IsOk ? res.data : null;
        }
    }
}
