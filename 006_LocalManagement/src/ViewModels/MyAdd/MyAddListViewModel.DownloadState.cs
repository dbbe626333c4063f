using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using System.Linq;
using System.Threading;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我添加的列表
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {

        /// <summary>
        /// 下载中
        /// </summary>
        public void DownIng(int llid, float dlPercent, float downloadTotalSize, string donwtotal)
        {
            // Runs on a pool thread, so the caller returns at once and never waits for the item to
            // update; calls for the same llid may be applied out of order.
            ThreadPool.QueueUserWorkItem(state =>
            {
                // Only the first item whose ll_id matches gets updated; if no item matches, the
                // call has no effect. Invoke blocks this pool thread until the UI thread has found
                // the item and applied all three values together.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var o = Items.FirstOrDefault(o => o.ResApiInfo.ll_id == llid);
                    if (o != null)
                    {
                        o.DlPercent = dlPercent;

                        o.Speed = downloadTotalSize;

                        o.DownTotal = donwtotal;
                    }
                });
            });

        }

        /// <summary>
        /// 设置等待下载状态
        /// </summary>
        public void SetWait(int llid, int status, bool downloadWait)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The lookup and these assignments run on the UI thread through the Dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var o = Items.FirstOrDefault(o => o.ResApiInfo.ll_id == llid);
                    if (o != null)
                    {
                        o.Status = status;
                        o.DownloadWait = downloadWait;
                    }
                });
            });

        }



        /// <summary>
        /// 解压
        /// </summary>
        public void Decompress(int llid)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var o = Items.FirstOrDefault(o => o.ResApiInfo.ll_id == llid);
                    if (o != null)
                    {
                        o.Decompress = true;
                    }
                });
            });

        }
        /// <summary>
        /// 解压完成
        /// </summary>
        public void DecompressCompleted(int llid, string file)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The lookup and the changes run on the UI thread; a missing item is checked there.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var o = Items.FirstOrDefault(o => o.ResApiInfo.ll_id == llid);
                    if (o != null)
                    {
                        // Clearing Decompress after the path is set ends the unpacking state with
                        // the item marked completed.
                        o.Status = (int)DownloadStatus.Completed;
                        o.ResPath = file;
                        o.Decompress = false;
                    }
                });
            });

        }

        /// <summary>
        /// 出现错误
        /// </summary>
        public void Error(int llid, string msg = "出现错误")
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var o = Items.FirstOrDefault(o => o.ResApiInfo.ll_id == llid);
                    if (o != null)
                    {
                        o.Status = (int)DownloadStatus.Error;
                        o.DownloadMsg = msg;
                    }
                });
            });
        }


    }
}
