using System.Linq;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我添加的列表 ViewModel：下载事件的界面更新
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 下载出错：在列表中找到该资源并显示错误信息
        /// </summary>
        private sealed class ErrorReportContext
        {
            public MyAddListViewModel Owner;
            public int LlId;
            public string DownloadMessage;

            internal void FindFirstItem(object state)
            {
                var item = Owner.Items.FirstOrDefault(t => t.ResApiInfo != null && t.ResApiInfo.ll_id == LlId);
                if (item != null)
                    item.DownloadMsg = DownloadMessage;
            }
        }

        /// <summary>
        /// 下载状态变化：更新列表中该资源的状态与等待标志
        /// </summary>
        private sealed class DownloadWaitUpdater
        {
            public MyAddListViewModel Owner;
            public int LlId;
            public int Status;
            public bool DownloadWait;

            internal void ApplyDownloadWait(object state)
            {
                var item = Owner.Items.FirstOrDefault(t => t.ResApiInfo != null && t.ResApiInfo.ll_id == LlId);
                if (item == null)
                    return;
                item.Status = Status;
                item.DownloadWait = DownloadWait;
            }
        }

        /// <summary>
        /// 下载进度：更新列表中该资源的速度、进度与已下载大小
        /// </summary>
        private sealed class ProgressLookup
        {
            public MyAddListViewModel Owner;
            public int LlId;
            public float Speed;
            public float PercentSource;
            public string DownTotalText;

            internal void FindProgressItem(object state)
            {
                var item = Owner.Items.FirstOrDefault(t => t.ResApiInfo != null && t.ResApiInfo.ll_id == LlId);
                if (item == null)
                    return;
                item.Speed = Speed;
                item.DlPercent = PercentSource;
                item.DownTotal = DownTotalText;
            }
        }
    }
}
