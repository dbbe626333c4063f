using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CloudRenderWindows.DB;
using PelneZa;
using PelneZa.Business.Render;
using PelneZa.Models.DataBase;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 渲染设置与本地已下载任务（RenderLocal.db）的内存副本
    /// </summary>
    public class RenderSettingInfo
    {
        /// <summary>
        /// 已从本地库读取过任务时不为 null
        /// </summary>
        public static RenderSettingInfo Instance { get; private set; }

        /// <summary>
        /// 已下载完成的任务
        /// </summary>
        public static List<LLRender> Renders { get; private set; } = new List<LLRender>();

        /// <summary>
        /// 3x 结果的保存格式：1 为 max，2 为 NORMENO；启动时取已保存的设置，未保存过为 1
        /// </summary>
        public static int Render3xSaveDownloadFileType { get; set; } =
            (int?)Properties.Settings.Default.RenderSetting?.Attribute("Render3xSaveDownloadFileType") ?? 1;

        /// <summary>
        /// 从本地库读取已下载的任务
        /// </summary>
        public static async Task GetRenders()
        {
            Renders = await RenderSqlLiteDB.GetRenders();
            Instance = new RenderSettingInfo();
        }

        /// <summary>
        /// 记下一个下载完成的任务（同一任务只记一次）
        /// </summary>
        public static void AddRenders(LLRender render)
        {
            lock (Renders)
            {
                if (!Renders.Any(o => o.TaskId == render.TaskId))
                {
                    Renders.Add(render);
                }
            }
        }

        /// <summary>
        /// 下载结果的保存目录：任务指定了 DownloadPath 时用它，否则为数据目录下 RenderDownload\任务号
        /// </summary>
        public static string GetSavePath(RenderDownloadInfo info)
        {
            if (!string.IsNullOrEmpty(info.DownloadPath))
            {
                return info.DownloadPath;
            }
            return Path.Combine(AppHelper.EnvironmentPath, "RenderDownload", info.TaskId.ToString());
        }

        /// <summary>
        /// 提交 3x 任务时的任务描述 JSON（来源为上传到存储的路径）
        /// </summary>
        public static string LLUploadGetJson(UploadRenderInfo info)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new CloudRenderWindows.Model.LLUploadJson
            {
                Task = new CloudRenderWindows.Model.JsonTaskInfo { Source = info.StorePath }
            });
        }

        /// <summary>
        /// 任务结果已在本地保存目录中的字节数
        /// </summary>
        public static long GetOriginalFileSize(RenderDownloadInfo info)
        {
            string path = GetSavePath(info);
            if (!Directory.Exists(path))
            {
                return 0;
            }
            return new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length);
        }
    }
}
