using PelneZa.Models;

namespace PelneZa
{
    public static class VersionFunc
    {
        /// <summary>
        /// 由下载信息接口的应答填充 info（应答的 data 部分）
        /// </summary>
        public static void AnalyzeDownloadInfo(ref DownloadInfo info, string json)
        {
            var result = json.JsonTo<WebResult<DownloadInfo>>();
            if (result?.data != null)
                info = result.data;
        }
    }
}
