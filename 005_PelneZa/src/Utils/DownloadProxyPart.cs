using PelneZa.Models;
using System;
using System.IO;

namespace PelneZa.Utils
{
    public partial class DownloadProxy
    {
        /// <summary>
        /// 下载文件的名称：取地址中的文件名，没有时用资源ID
        /// </summary>
        private static string GetDownloadFileName(ResDto res, string url, bool enterprise)
        {
            string name = null;
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
                name = Path.GetFileName(Uri.UnescapeDataString(uri.LocalPath));
            if (string.IsNullOrEmpty(name))
                name = res.KuId + ".zip";
            return name;
        }
    }
}
