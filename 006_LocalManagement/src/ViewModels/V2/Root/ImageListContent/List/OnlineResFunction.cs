/*
 * Keeps the items of an online-resource list in step with downloads. User actions on a ThingInfo
 * set its Status and pass it to RightMenuViewModel. The constructor subscribes to the static
 * DownloadOperation events. Each event handler packs its arguments into an anonymous object and
 * queues its _UI counterpart on the scheduler captured at subscription. That _UI method reads the
 * object back through dynamic, finds the item in Items whose ResApiInfo.ll_id equals the id, and
 * updates its status, progress, decompress flag or path.
 */
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using DownloadManagement.BlockHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public class OnlineResFunction : ListBaseViewModel
    {
        /// <summary>
        /// Set in InitOnlineResDownloadEvent, and every event handler schedules its _UI method on
        /// it, so it must be assigned before any download event fires.
        /// </summary>
        private TaskScheduler taskScheduler;

        public OnlineResFunction()
        {
            // Subscribing here ties the scheduler to the synchronization context of the thread
            // that constructs this object, so the _UI handlers run on that thread.
            InitOnlineResDownloadEvent();
        }

        #region 在线资源相关
        /// <summary>
        /// 复制LiuLiuID
        /// </summary>
        public void CopyJalvoDorId(ThingInfo thingInfo)
        {
            // The behavior is recorded before the alias check, so it is logged even when nothing
            // gets copied.
            GlobalCache.RecordUserBehavior(BehaviorUid.List10);

            // A null or empty alias leaves the clipboard untouched and shows a localized tip
            // instead.
            if (!string.IsNullOrEmpty(thingInfo.JalvoDorIdAlias))
            {
                Clipboard.SetText(thingInfo.JalvoDorIdAlias);
            }
            else
            {
                ShowSnackMsg(PelneZa.LanguageManager.GetValue("tip65"));
            }
        }

        /// <summary>
        /// 下载当前资源
        /// </summary>
        public void DownloadOnlineRes(ThingInfo thingInfo)
        {

            // Only the recorded behavior id depends on whether a source file exists; the download
            // call below is the same either way.
            if (thingInfo.IsHaveSourceFile)
            {
                //已有源文件
                GlobalCache.RecordUserBehavior(BehaviorUid.List13);
            }
            else
            {
                //无源文件
                GlobalCache.RecordUserBehavior(BehaviorUid.List12);
            }

            RightMenuViewModel.DoDownloadRes(new ThingInfo[] { thingInfo });
        }

        /// <summary>
        /// 再次下载
        /// </summary>
        public void DownloadAgain(ThingInfo thingInfo)
        {
            // Resetting Status to 0 first puts the item back into the pending state before it is
            // queued again.
            thingInfo.Status = 0;
            RightMenuViewModel.DoDownloadRes(new ThingInfo[] { thingInfo });
        }

        /// <summary>
        /// 去官网下载
        /// </summary>
        public void ToWebsiteDownload(ThingInfo thingInfo)
        {
            thingInfo.Status = 0;
            // The null-conditional call skips the hand-off when RightMenuViewModel is null, but
            // Status has already been reset to 0.
            RightMenuViewModel?.DoToWebsiteDownload(new ThingInfo[] { thingInfo });
        }

        /// <summary>
        /// 退回为待下载
        /// </summary>
        public void LaterProcess(ThingInfo thingInfo)
        {
            // This only resets the status; no download is started.
            thingInfo.Status = 0;
        }

        /// <summary>
        /// 初始化下载事件
        /// </summary>
        public void InitOnlineResDownloadEvent()
        {
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context.
            taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();            

            // The events are static, so each instance that subscribes receives notifications for
            // every resource, including ones not in its Items.
            DownloadManagement.DownloadOperation.OnDownloadStateUpdated += OnlineResFunction_OnDownloadStateUpdated;
            DownloadManagement.DownloadOperation.OnDownloadUpdated += OnlineResFunction_OnDownloadUpdated;
            DownloadManagement.DownloadOperation.OnDoDecompress += OnlineResFunction_OnDoDecompress;
            DownloadManagement.DownloadOperation.OnDownloadError += OnlineResFunction_OnDownloadError;
            DownloadManagement.DownloadOperation.OnDownloadComplete += OnlineResFunction_OnDownloadComplete;
        }

        /// <summary>
        /// 下载出错
        /// </summary>
        private void OnlineResFunction_OnDownloadError(int e, string i, Exception o, string r)
        {
            // Only the message is passed on; it becomes null when no exception object is supplied.
            string error = o?.Message;
            // Passing the captured scheduler makes the _UI method run on that context, and
            // CancellationToken.None means the queued update cannot be cancelled.
            Task.Factory
                .StartNew(OnlineResFunction_OnDownloadError_UI, new { ErrorID = e, ErrorMsg = error }, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// 下载出错（UI线程）
        /// </summary>
        private void OnlineResFunction_OnDownloadError_UI(object obj)
        {
            // Members of the anonymous object are read at run time through dynamic, so renaming a
            // member in the producer breaks this lookup only when it executes.
            var errorResult = obj as dynamic;
            // Each item scanned before a match must hold a ResApiInfo, because the direct cast
            // throws for any other type.
            ThingInfo thing = Items.FirstOrDefault(o => ((ResApiInfo)o.ResApiInfo).ll_id == errorResult.ErrorID);

            // Invoke runs the update synchronously on the application dispatcher; an unmatched id
            // changes nothing.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (thing != null)
                {
                    // 4 is the same error value that GetThingInfoStatusByDMState returns for
                    // State.Error.
                    thing.Status = 4;
                    thing.DownloadMsg = errorResult.ErrorMsg;
                }
            });
        }

        /// <summary>
        /// 下载进度通知
        /// </summary>        
        private void OnlineResFunction_OnDownloadUpdated(int e, float i, string o, float r)
        {
            // The percent, total text and speed are forwarded unchanged for the resource id e.
            Task.Factory
                .StartNew(OnlineResFunction_OnDownloadUpdated_UI, new { ResID = e, Per = i, Total = o, Speed = r }, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// 下载进度通知（UI线程）
        /// </summary>
        private void OnlineResFunction_OnDownloadUpdated_UI(object obj)
        {
            var downloadUpdated = obj as dynamic;
            // If no item has this id, the progress update is dropped.
            ThingInfo thingInfo = Items.FirstOrDefault(r => ((ResApiInfo)r.ResApiInfo).ll_id == downloadUpdated.ResID);
            if (thingInfo != null)
            {
                thingInfo.DlPercent = downloadUpdated.Per;
                thingInfo.DownTotal = downloadUpdated.Total;
                thingInfo.Speed = downloadUpdated.Speed;
            }
        }

        /// <summary>
        /// 下载状态通知
        /// </summary>
        private void OnlineResFunction_OnDownloadStateUpdated(int e, DownloadManagement.State i)
        {
            // The state is mapped on the event's thread before scheduling. For example, Complete
            // yields State 1 and DownloadWait true, while Error yields State 4 and DownloadWait
            // false.
            Task.Factory
                .StartNew(OnlineResFunction_OnDownloadStateUpdated_UI, new
                {
                    ResID = e,
                    State = GetThingInfoStatusByDMState(i),
                    DownloadWait = i == DownloadManagement.State.Complete
                }, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// 获取thingInfo的待下载状态
        /// </summary>        
        private int GetThingInfoStatusByDMState(DownloadManagement.State state)
        {
            // Waiting and Complete both map to 1, Error maps to 4, and every other
            // state maps to -1.
            if (state == DownloadManagement.State.Waiting)//排队中
            {
                return 1;
            }
            else if (state == DownloadManagement.State.Complete)//已完成
            {
                return 1;
            }
            else if (state == DownloadManagement.State.Error)//下载失败
            {
                return 4;
            }
            else
                return -1;
        }

        /// <summary>
        /// 状态通知（UI线程）
        /// </summary>
        private void OnlineResFunction_OnDownloadStateUpdated_UI(object obj)
        {
            var stateInfo = obj as dynamic;

            ThingInfo thingInfo = Items.FirstOrDefault(r => ((ResApiInfo)r.ResApiInfo).ll_id == stateInfo.ResID);
            if (thingInfo != null)
            {
                // A state outside the mapped three writes -1 into Status.
                thingInfo.Status = stateInfo.State;
                thingInfo.DownloadWait = stateInfo.DownloadWait;
            }
        }

        /// <summary>
        /// 开始解压
        /// </summary>        
        private void OnlineResFunction_OnDoDecompress(int e, string i)
        {
            // The string argument is not forwarded; only the resource id reaches the UI handler.
            Task.Factory
                .StartNew(OnlineResFunction_OnDoDecompress_UI, new { ResID = e }, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// 开始解压
        /// </summary>        
        private void OnlineResFunction_OnDoDecompress_UI(object obj)
        {
            var decompressInfo = obj as dynamic;

            ThingInfo thingInfo = Items.FirstOrDefault(r => ((ResApiInfo)r.ResApiInfo).ll_id == decompressInfo.ResID);
            if (thingInfo == null) return;

            // This flag stays set until the completion handler clears it.
            thingInfo.Decompress = true;
        }

        /// <summary>
        /// 下载结束
        /// </summary>
        private void OnlineResFunction_OnDownloadComplete(ServerDownloadFile e)
        {
            // The id and save path are read from e on the event's thread, so e must not be null.
            Task.Factory
                .StartNew(OnlineResFunction_OnDownloadComplete_UI, new { ResID = e.ResID, ResPath = e.SavePath }, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
        }

        /// <summary>
        /// 下载结束（UI线程）
        /// </summary>
        private void OnlineResFunction_OnDownloadComplete_UI(object obj)
        {
            var completetInfo = obj as dynamic;

            ThingInfo thingInfo = Items.FirstOrDefault(r => ((ResApiInfo)r.ResApiInfo).ll_id == completetInfo.ResID);

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (thingInfo != null)
                {
                    // Both the state handler (1 for Complete) and this handler (3) write Status,
                    // so the value left on the item is whichever update runs later.
                    thingInfo.Status = 3;
                    thingInfo.Decompress = false;
                    thingInfo.ResPath = completetInfo.ResPath;
                }
            });
        }
        #endregion
    }
}
