using PelneZa;
using System;
using System.Net;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    /// <summary>
    /// Small file and data helpers the marketing service calls.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// A campaign element that can be downloaded: it has a video address.
        /// </summary>
        public static bool GetFirstElement(CampaignElement element) => !string.IsNullOrEmpty(element?.VideoUrl);

        public static bool TryDelete(string path) => FileUtil.TryDeleteFile(path, true, true);

        public static async Task DownloadFileAsync(string url, string path)
        {
            using (var client = new WebClient())
                await client.DownloadFileTaskAsync(url, path);
        }

        public static string BytesToBase64Str(byte[] bytes) => Convert.ToBase64String(bytes);
    }
}
