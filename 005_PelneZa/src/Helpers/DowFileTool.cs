using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PelneZa.Models;

namespace PelneZa.Helpers
{
    /// <summary>
    /// 选集资源的下载文件：发邮件（默认邮件程序，正文为各资源的名称和下载链接）和本地保存路径
    /// </summary>
    public static class DowFileTool
    {
        public static void DoSendMail(DownloadInfo info, List<ResDto> ress)
        {
            var body = string.Join("\r\n", ress.Select(p => p.ResName + " " + p.web_down_url));
            Process.Start("mailto:?subject=" + Uri.EscapeDataString(info.name ?? "") + "&body=" + Uri.EscapeDataString(body));
        }

        /// <summary>
        /// 下载临时目录\类型\服务\名称_级别_序号 + 链接中的扩展名
        /// </summary>
        public static string GetVRpath(int infoType, string service, string name, int type, int index, string url)
        {
            var ext = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? Path.GetExtension(uri.LocalPath) : "";
            return Path.Combine(ApplicationDictionary.DownTempPath, infoType.ToString(), service ?? "", $"{name}_{type}_{index}{ext}");
        }
    }
}
