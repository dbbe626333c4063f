using PelneZa;
using PelneZa.Models;
using System.Collections.Generic;

namespace FirstPage.Util
{
    /// <summary>
    /// The tasks a page hands on: a resource added here goes to every registered task.
    /// </summary>
    public static class TaskManage
    {
        private static readonly List<DownloadWindow_v1> tasks = new List<DownloadWindow_v1>();

        public static void RegisterTask(DownloadWindow_v1 task)
        {
            tasks.Add(task);
        }

        public static void AddTask(CommonResInfo info)
        {
            foreach (var task in tasks)
                task.Run(info);
        }
    }

    /// <summary>
    /// Opens the download dialog for a resource that was dropped.
    /// </summary>
    public class DownloadWindow_v1
    {
        public void Run(CommonResInfo info)
        {
            if (info == null)
                return;
            CommonStaticProperty.Instance.ShowDownloadDialog(new ResDto { LLID = info.ll_id, ResType = (DataType)info.TypeId, ResName = info.Name, ResPath = info.ResPath });
        }
    }
}
