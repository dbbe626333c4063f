/*
 * A view model for a fixed-size dialog that moves old-version inspiration records into the new
 * inspiration library, or deletes them instead. Show opens the dialog unless there is no main
 * window, one is already open, or the user turned the prompt off through IsNotTipThisTime.
 * SyncOldData and DeleteOldData set the bound status properties. They then run UpdateOldData or
 * WaitAllThingInfoDelete through NasUtil.ExecuteTask and update counts and progress for each item.
 * Both loops check SuccessState for ClickCompleteButton to stop early, and per-item problems are
 * appended to a log file through SaveLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Implements;
using LocalManagement.Models;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Inspiration;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 同步旧灵感ViewModel
    /// </summary>
    public class SyncOldInspirationViewModel : ScreenTaskEx
    {
        #region 1. Defined
        /// <summary>
        /// 旧灵感数据列表
        /// </summary>
        private readonly List<ThingInfo> _oldInspirationList;
        /// <summary>
        /// 是否不再提示
        /// </summary>
        private bool? _isNotTipThisTime;
        /// <summary>
        /// 旧灵感数量
        /// </summary>
        private int _oldCount;
        /// <summary>
        /// 提示消息
        /// </summary>
        private string _tipMsg;
        /// <summary>
        /// 转换成功数量
        /// </summary>
        private int _successCount;
        /// <summary>
        /// 是否开始转换
        /// </summary>
        private bool _isStartToConvert;
        /// <summary>
        /// 是否转换完成
        /// </summary>
        private bool _isFinishConvert;
        /// <summary>
        /// 进度条
        /// </summary>
        private int _progressBarValue;
        /// <summary>
        /// 是否显示提示消息
        /// </summary>
        private bool _isShowTipMsg;
        /// <summary>
        /// 操作类型
        /// </summary>
        private string _operateType;
        #endregion

        #region 2. Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="resList">旧灵感数据列表</param>
        /// <param name="setting">设置对象</param>
        public SyncOldInspirationViewModel(List<ThingInfo> resList, Dictionary<string, object> setting) : base(DataType.Inspiration, setting)
        {
            // OldCount is read from the list once, here; the loops read OldInspirationList.Count
            // directly each time.
            OldCount = resList.Count;
            DisplayName = "同步旧版本灵感";
            _oldInspirationList = resList;
        }
        #endregion

        #region 3. Properties
        /// <summary>
        /// 旧灵感数据列表
        /// </summary>
        public List<ThingInfo> OldInspirationList => _oldInspirationList;
        /// <summary>
        /// 日志目录
        /// </summary>
        private static string LogDir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Inspiration");
        /// <summary>
        /// 日志文件路径
        /// </summary>
        private static string LogPath => Path.Combine(LogDir, "SyncOldInspiration.log");
        /// <summary>
        /// 缓存键值
        /// </summary>
        public static string CacheKey => "SyncOldInspirationBeforeDate";
        /// <summary>
        /// 是否不再提示
        /// </summary>
        public bool? IsNotTipThisTime
        {
            get => _isNotTipThisTime;
            set
            {
                Set(ref _isNotTipThisTime, value);
                // Every change writes the bool? as text under CacheKey. Show parses that text with
                // bool.TryParse, so only a stored true suppresses the dialog; false and null
                // (whose text TryParse rejects) let it show.
                GlobalCache.SetCache(CacheKey, _isNotTipThisTime.ToString());
            }
        }
        /// <summary>
        /// 旧灵感数量
        /// </summary>
        public int OldCount
        {
            get => _oldCount;
            set => Set(ref _oldCount, value);
        }
        /// <summary>
        /// 提示消息
        /// </summary>
        public string TipMsg
        {
            get => _tipMsg;
            set => Set(ref _tipMsg, value);
        }
        /// <summary>
        /// 转换成功数量
        /// </summary>
        public int SuccessCount
        {
            get => _successCount;
            set => Set(ref _successCount, value);
        }
        /// <summary>
        /// 是否开始转换
        /// </summary>
        public bool IsStartToConvert
        {
            get => _isStartToConvert;
            set => Set(ref _isStartToConvert, value);
        }
        /// <summary>
        /// 是否转换完成
        /// </summary>
        public bool IsFinishConvert
        {
            get => _isFinishConvert;
            set => Set(ref _isFinishConvert, value);
        }
        /// <summary>
        /// 进度条
        /// </summary>
        public int ProgressBarValue
        {
            get => _progressBarValue;
            set => Set(ref _progressBarValue, value);
        }
        /// <summary>
        /// 是否显示提示消息
        /// </summary>
        public bool IsShowTipMsg
        {
            get => _isShowTipMsg;
            set => Set(ref _isShowTipMsg, value);
        }
        /// <summary>
        /// 操作类型
        /// </summary>
        public string OperateType
        {
            get => _operateType;
            set => Set(ref _operateType, value);
        }
        #endregion

        #region 4. Methods
        #region 4.1. Logic
        /// <summary>
        /// 同步旧数据
        /// </summary>
        public async void SyncOldData()
        {
            // These properties switch the bound view into progress mode before any work starts;
            // OperateType holds user-facing text, not a code.
            IsShowTipMsg = true;
            TipMsg = "开始执行操作...";
            OperateType = "点击 关闭 按钮退出";
            IsStartToConvert = true;

            // ExecuteTask<Task> yields the Task returned by UpdateOldData. The first await obtains
            // that task and the second waits for the conversion itself, so the completion lines
            // below run only after every item is processed.
            await await NasUtil.ExecuteTask<Task>(UpdateOldData);

            TipMsg = "操作完毕！";
            IsShowTipMsg = false;
            UpdateCompleteMsg("旧版本灵感数据转换完毕，点击 关闭 按钮退出。");
            // The inspiration panel's image list is reloaded so converted entries appear; the
            // null-conditional chain skips this when no panel or content is registered.
            var vm = GlobalCache.GetDataTypeContentPanel(DataType.Inspiration)?.InsImageListContent;
            vm?.RefreshImageList(false, null, null);
        }
        /// <summary>
        /// 删除旧数据
        /// </summary>
        public async void DeleteOldData()
        {
            // The confirmation comes first: answering no returns before any status property
            // changes, leaving the dialog as it was.
            var result = await GlobalInfo.MsgConfirm("您确定现在立即清理备份的旧版本灵感的数据吗？(此操作不可逆，点击 是 按钮开始清理，点击 否 跳过本次数据清理)", "数据安全确认");
            if (!result) return;
            IsShowTipMsg = true;
            TipMsg = "开始执行操作...";
            OperateType = "清理旧数据";
            IsStartToConvert = true;
            // Same double await as in SyncOldData: the outer await gets the inner task from
            // WaitAllThingInfoDelete, the inner one waits for all deletions.
            await await NasUtil.ExecuteTask<Task>(WaitAllThingInfoDelete);
            TipMsg = "操作完毕！";
            IsShowTipMsg = false;
            UpdateCompleteMsg("抱歉，旧版本灵感数据已经被清理，已被清理的数据可能无法恢复。点击 关闭 按钮退出。");
        }
        /// <summary>
        /// 显示窗口（Run）
        /// </summary>
        /// <param name="resList"></param>
        public static void Show(List<ThingInfo> resList)
        {
            // Three guards: no main window to own the dialog, a dialog of this type already open,
            // or the cached flag equal to true.
            if (Application.Current?.MainWindow == null) return;
            if (WindowUtil.GetWindowDataContext<SyncOldInspirationViewModel>() != null) return;
            if (bool.TryParse(GlobalCache.GetCache<string>(CacheKey), out var isNotTip) && isNotTip) return;
            // The same dictionary sizes the window through the base constructor and is also handed
            // to the window manager.
            var setting = new Dictionary<string, object>
            {
                ["Height"] = 280,
                ["Width"] = 505,
                ["ResizeMode"] = ResizeMode.NoResize
            };
            // The returned task is discarded, so Show returns as soon as the window is requested,
            // not when it closes.
            _ = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>().ShowWindowAsync(new SyncOldInspirationViewModel(resList, setting), null, setting);
        }
        #endregion

        #region 4.2. Tool
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="e"></param>
        private void SaveLog(string msg, Exception e = null)
        {
            try
            {
                // CreateDirectory does nothing when the folder exists, so it can run on each call
                // and the append below always has a folder.
                Directory.CreateDirectory(LogDir);
                var arr = new List<string>();
                arr.Add($"时间：{DateTime.Now}  消息：{msg}");
                // Exception.ToString is written, so the type, message and stack trace are logged,
                // not just the message.
                if (e != null) arr.Add($"{e}");
                // A line of 60 dashes separates entries in the log file.
                arr.Add(new string('-', 60));
                File.AppendAllLines(LogPath, arr, Encoding.UTF8);
            }
            catch (Exception ee)
            {
                // Any failure writing the log is caught here and sent to the global logger, so
                // SaveLog does not throw into the loops that call it.
                GlobalInfo.Log.Error(ee);
            }
        }
        /// <summary>
        /// 联系客服
        /// </summary>
        public void ContactCustomerService()
        {
            // Opens the support page with the system browser option.
            GlobalCache.OpenBrowserUrl("https://support.example/product/000000", Enums.OpenBrowserType.OpenWhitSystemBrowser);
        }
        #endregion

        /// <summary>
        /// 删除旧数据
        /// </summary>
        /// <returns></returns>
        private async Task WaitAllThingInfoDelete()
        {
            // Counters start at zero on each run; failedCount only decides whether the summary
            // line is logged.
            SuccessCount = 0;
            var failedCount = 0;
            UpdateExecutingMsg(string.Format("共 {0} 个旧版本灵感，开始清理...", OldInspirationList.Count));
            for (var index = 0; index < OldInspirationList.Count; index++)
            {
                var item = OldInspirationList[index];
                try
                {
                    // Checked before each deletion, so an item already started is finished.
                    // Breaking from inside try still runs finally, so progress is also updated for
                    // the index where the loop stopped.
                    if (SuccessState == SuccessState.ClickCompleteButton) break;
                    // A database helper is built for each item, chosen by that item's IsRelated
                    // flag.
                    var isDeleted = await new LocalManagement.Utils.DataBase.MyAddDbUtil(item.IsRelated).Db.DeleteLocalRes(item.ResDetailInfo);
                    if (isDeleted)
                    {
                        // The files are removed only after the database record is deleted; if
                        // deletion reports false or throws, the folder stays on disk.
                        FileUtil.TryDeleteDirectory(item.ResPath, true, true);
                        SuccessCount++;
                    }
                    else
                    {
                        failedCount++;
                        SaveLog($"删除灵感（ID={item.ResDetailInfo.Id}）未成功！");
                    }
                }
                catch (Exception e)
                {
                    failedCount++;
                    SaveLog($"删除灵感（ID={item.ResDetailInfo.Id}）出错！", e);
                }
                finally
                {
                    UpdateExecutingMsg($"正在处理第 {index + 1} / {OldInspirationList.Count} 个灵感");
                    // Progress follows loop position and is rounded. With 3 items: index 0 gives
                    // round(33.3) = 33, index 1 gives 67, index 2 gives 100.
                    ProgressBarValue = (int)Math.Round((index + 1) * 100d / OldInspirationList.Count);
                }
            }

            if (failedCount > 0)
            {
                SaveLog("部分旧版本灵感数据清理失败！");
            }
            // Set after the loop whether it ran to the end or stopped early, and the bar is forced
            // to 100 either way.
            IsFinishConvert = true;
            ProgressBarValue = 100;
        }
        /// <summary>
        /// 更新旧数据
        /// </summary>
        /// <returns></returns>
        private async Task UpdateOldData()
        {
            try
            {
                // Reset so each run counts from zero; failures are counted locally and only decide
                // the final message.
                SuccessCount = 0;
                var failedCount = 0;
                foreach (var item in _oldInspirationList)
                {
                    try
                    {
                        // isOk stays false unless the entry is added and ModifyRes then returns an
                        // empty collection.
                        bool isOk = false;
                        {
                            // The old item goes into the new library the way a new inspiration is
                            // added: its pictures are uploaded and the entry is created
                            // (AddInspirationViewModel.AddInspiration, through IInspirationApi).
                            var insInfo = new InspirationAddInfo()
                            {
                                name = item.ResDetailInfo.ResName,
                                tags = item.ResDetailInfo.KeyWords
                            };
                            // When the link text is empty or unparseable (TryGetObjectList yields
                            // null), from_url stays unset.
                            if (!string.IsNullOrEmpty(item.ResDetailInfo.InspirationLinks)) // 如果存在链接，就添加链接
                            {
                                // The entry keeps one source link, the first usable one.
                                insInfo.from_url = InspirationImageInfo.TryGetObjectList(item.ResDetailInfo.InspirationLinks)?
                                    .Where(t => !string.IsNullOrEmpty(t.WebUrl)).Select(t => t.WebUrl).FirstOrDefault();
                            }
                            // A missing ImageList counts as empty. Relative image paths are
                            // resolved against the item's ResPath, and files not on disk are
                            // dropped, so an entry can be created with fewer pictures or none.
                            var pictures = (item.ImageList ?? new List<LocalResImg>())
                                .Select(t => ResUtil.GetFullPath(item.ResPath, t.ImageRelativePath))
                                .Where(File.Exists).ToArray();
                            var addedInfo = await AddInspirationViewModel.AddInspiration(insInfo, pictures);
                            // Item1 is the success flag and Item2 the error text. TipMsg shows the
                            // latest failure, and continue still runs the finally block.
                            if (!addedInfo.Item1)
                            {
                                failedCount++;
                                TipMsg = $"转换失败，错误原因：{addedInfo.Item2}";
                                continue;
                            }
                            // 如果都成功了，就把原来的数据修改了: the old record is marked as moved,
                            // so the next check no longer offers it.
                            item.ResDetailInfo.OperateType = (int)Enums.LocalResOperateType.Delete;
                            // The old record is changed in memory before saving. ModifyRes returns
                            // a collection, and an empty one is taken as success.
                            isOk = !(await LocalManagement.Utils.DataBase.MyAddDbUtil.ModifyRes(item)).Any();
                        }

                        if (isOk)
                        {
                            SuccessCount++;
                            SaveLog($"灵感（ID={item.Id}）已转换到新版本。");
                            // Checked after each converted item, so the user can stop between
                            // items.
                            if (SuccessState == SuccessState.ClickCompleteButton)
                            {
                                SaveLog("用户点击不转换，已结束。");
                                break;
                            }
                        }
                        else
                        {
                            failedCount++;
                        }
                    }
                    catch (Exception e)
                    {
                        SaveLog($"转换灵感（ID={item.Id}）失败！", e);
                        failedCount++;
                    }
                    finally
                    {
                        // Both values follow SuccessCount, not loop position. With 4 items, after
                        // the first success the text reads 2 / 4 and the bar is (1 + 1) * 100 / 4
                        // = 50; a failed item leaves both unchanged.
                        UpdateExecutingMsg($"正在转换第 {SuccessCount + 1} / {_oldInspirationList.Count} 个灵感");
                        ProgressBarValue = (int)((SuccessCount + 1) * 100.0 / _oldInspirationList.Count);
                    }
                }

                if (failedCount > 0)
                {
                    // The message gives the NAS root path so the user can find the data to move by
                    // hand.
                    TipMsg = "以下内容的转换过程中遇到问题，您可以手动迁移数据到新版本中：" + Environment.NewLine + $"路径：{GlobalCache.NasRootPath}";
                }
                // Reached only when nothing throws outside the per-item try blocks; exceptions
                // from single items are already caught and counted above.
                IsFinishConvert = true;
            }
            catch (Exception e)
            {
                // An exception here is logged and swallowed, so IsFinishConvert stays false while
                // SyncOldData still continues to its completion messages.
                SaveLog("出错了！", e);
            }
        }
        #endregion
    }
}
