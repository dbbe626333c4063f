/*
 * Shows a dialog that uploads locally stored resources to the user's cloud space. The static Show
 * method filters the selection and opens the dialog. LoadData then fetches space figures from the
 * server, and UpdateMsg turns them into a warning; UpdateMsg runs again whenever IsAutoClearSpace
 * changes. Determine checks login and the warning, then starts DoTask in the background. DoTask
 * handles each item in turn: it confirms with the server, zips the folder, resolves an OSS
 * address, records the sync and pushes the tagging results, and a failing step reports on that
 * item and moves to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using Caliburn.Micro;
using PelneZa.Enums;
using PelneZa.Extensions;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Views;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public partial class UploadLocalResViewModel : ScreenEx
    {
        /// <summary>
        /// Holds only the items that passed Show's filters; it is set once in the constructor and
        /// read by every later step.
        /// </summary>
        private readonly ThingInfo[] thingInfos;

        private bool _isVip;
        private int _vipSize;
        private int _totalSize;
        private int _remainSize;
        /// <summary>
        /// These size fields are filled from the server reply in LoadData, and the warning text
        /// labels them in M.
        /// </summary>
        private int _needSize;


        private string _describe;
        private string _warningText;

        private bool _isShowWarningText;

        /// <summary>
        /// Chooses which branch UpdateMsg takes and is sent to the server in DoTask as 1 or 0.
        /// </summary>
        private bool _isAutoClearSpace;

        public UploadLocalResViewModel(ThingInfo[] thingInfos)
        {
            this.thingInfos = thingInfos;
        }

        private ThingInfo[] ThingInfos => thingInfos;

        public bool IsVip
        {
            get => _isVip;
            set => this.Set(ref _isVip, value);
        }

        public int VipSize
        {
            get => _vipSize;
            set => this.Set(ref _vipSize, value);
        }

        public int TotalSize
        {
            get => _totalSize;
            set => this.Set(ref _totalSize, value);
        }

        public int RemainSize
        {
            get => _remainSize;
            set => this.Set(ref _remainSize, value);
        }

        public int NeedSize
        {
            get => _needSize;
            set => this.Set(ref _needSize, value);
        }

        public string Describe
        {
            get => _describe;
            set => this.Set(ref _describe, value);
        }

        public string WarningText
        {
            get => _warningText;
            set => this.Set(ref _warningText, value);
        }

        public bool IsShowWarningText
        {
            get => _isShowWarningText;
            set => this.Set(ref _isShowWarningText, value);
        }

        public bool IsAutoClearSpace
        {
            get => _isAutoClearSpace;
            set
            {
                // The value is stored before UpdateMsg runs, so the warning is recomputed from the
                // new setting as soon as the user toggles it.
                this.Set(ref _isAutoClearSpace, value);
                UpdateMsg();
            }
        }

        /// <summary>
        /// Returns without any message when no user is logged in, and shows a message when the
        /// selection is empty.
        /// </summary>
        public override async void LoadData()
        {
            if (GlobalCache.UserInfo == null)
            {
                return;
            }

            if (!this.ThingInfos.Any())
            {
                ShowMessage("请选择要上传的本地资源");
                return;
            }

            // The server takes a comma-joined id list: items with ll_id 5 and 9 give "5,9".
            var ids = string.Join(",", this.ThingInfos.Select(t => t.ResApiInfo.ll_id.ToString()));
            var re = await MyAddApi.GetMyAddApi().GetResUploadInfoAsync(ids);
            if (re.IsOk)
            {
                CanUploadResApiInfo result = re.data;
                Describe = result.describe;
                // Only an is_vip value of exactly 1 counts as VIP; any other value gives false.
                IsVip = result.is_vip == 1;
                VipSize = result.vip_space_size;
                NeedSize = result.need_new_space_size;
                RemainSize = result.user_surplus_space_size;
                TotalSize = result.user_total_space_size;
                // UpdateMsg is called only after every figure is set. On failure it is not called,
                // so the warning flags keep their current values.
                UpdateMsg();
            }
            else
            {
                ShowMessage("获取上传信息失败：" + re.msg);
            }
        }

        /// <summary>
        /// Sets both the warning text and whether it shows; Determine relies on IsShowWarningText
        /// to block the upload.
        /// </summary>
        private void UpdateMsg()
        {
            if (IsAutoClearSpace)
            {
                WarningText =
                    $"您选中了{this.ThingInfos.Length}个本地资源，{TotalSize}M空间不够。\n超出文件的打标结果和备注将远程同步到服务器后被清除。";
                // In this branch the item count is compared with TotalSize: 3 items and a
                // TotalSize of 2 show the warning.
                IsShowWarningText = this.ThingInfos.Length > TotalSize;
            }
            else
            {
                // Placeholder {1} is NeedSize and {0} is the item count, so 3 items with
                // NeedSize 60 read "需要60M空间保存3个文件…".
                WarningText = string.Format(
                    "需要{1}M空间保存{0}个文件的打标结果和备注。", this.ThingInfos.Length, NeedSize);
                // With NeedSize 60 and RemainSize 50 the warning shows; at 50 and 50 it does not.
                IsShowWarningText = NeedSize > RemainSize;
            }
        }


        /// <summary>
        /// The login check runs first, so a failed login leaves the dialog state untouched.
        /// </summary>
        public override async void Determine()
        {
            var re1 = await GlobalCache.EnsureLogin();
            if (!re1)
            {
                return;
            }

            // Stops here while the warning is visible, so nothing is sent to the server when space
            // is short.
            if (IsShowWarningText)
            {
                ShowMessage("空间不足，无法上传");
                return;
            }

            base.Determine();
            var win = System.Windows.Application.Current.MainWindow;
            if (win != null)
            {
                win.Activate();
            }

            // DoTask is async void, so Task.Run binds to the Action overload and this await ends
            // once DoTask reaches its first pending await, not when every upload finishes.
            await Task.Run(DoTask);
        }

        /// <summary>
        /// Needs at least one item, because First is called; permission is checked only against the
        /// first item's DataType.
        /// </summary>
        public static async void Show(params ThingInfo[] thingInfos)
        {
            if (!PermissionUtil.IsCanOperate(thingInfos.First().DataType, OperateType.Upload))
            {
                return;
            }

            // The tuple splits the selection into new items, items awaiting update, and
            // file-update items, in that order.
            var splitThing = ThingInfo.DistinguishRes(thingInfos);
            var thingNews = splitThing.Item1;
            var thingUpdates = splitThing.Item2;
            var thingFileUpdates = splitThing.Item3;
            // Any new or pending-update item cancels the whole dialog, even when other items could
            // be uploaded.
            if (thingNews.Any())
            {
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, "选中的资源中包含新增资源，无法上传", null);
                return;
            }

            if (thingUpdates.Any())
            {
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, "选中的资源中包含待更新资源，无法上传", null);
                return;
            }

            // Only file-update items that are local and still have their source file go on to the
            // dialog.
            var localThings = thingFileUpdates.Where(t => t.IsLocalResAndHaveSourceFile()).ToArray();
            if (!localThings.Any())
            {
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, "没有可上传的本地资源源文件", null);
                return;
            }

            var uploadRoot = new UploadLocalResViewModel(localThings);
            await IoC.Get<IWindowManager>().ShowDialogAsync(uploadRoot, null, WindowUtil.CreateSettings(480, 254, uploadRoot.DisplayName));
        }

        /// <summary>
        /// Items are handled one after another; a failure in one item does not stop the rest.
        /// </summary>
        private async void DoTask()
        {
            foreach (var thingInfo in ThingInfos)
            {
                try
                {
                    string title = "上传";
                    string resPath = thingInfo.ResPath;
                    // A missing folder is reported before any server call, so nothing is confirmed
                    // for that item.
                    if (!Directory.Exists(resPath))
                    {
                        thingInfo.ShowStatusMsg(title + "失败：", "请选择正确的素材文件位置，同步写实文件夹失败", false);
                        continue;
                    }

                    thingInfo.ShowStatusMsg(title, "正在为最新的写实同步文件夹……", false);
                    var confirm = await MyAddApi.GetMyAddApi().ConfirmUploadAsync(thingInfo.ResApiInfo.ll_id.ToString());
                    if (!confirm.IsOk)
                    {
                        thingInfo.ShowStatusMsg(title + "失败：", confirm.msg, false);
                        continue;
                    }

                    thingInfo.ShowStatusMsg(title, "正在打包源文件……", false);
                    // The archive is named after the folder plus ".zip" and sits beside the folder.
                    string zipPath = Path.Combine(Path.GetDirectoryName(resPath) ?? "", Path.GetFileName(resPath) + ".zip");
                    // An existing zip at that path is reused as it is. Otherwise every file under
                    // the folder is compressed, for example folder D:\res\abc gives
                    // D:\res\abc.zip.
                    if (!File.Exists(zipPath))
                    {
                        var allFile = Directory.GetFiles(resPath, "*.*", SearchOption.AllDirectories);
                        if (!NasUtil.CmdCompress(zipPath, allFile))
                        {
                            thingInfo.ShowStatusMsg(title + "失败：", "打包源文件失败", false);
                            continue;
                        }
                    }

                    thingInfo.ShowStatusMsg(title, "正在查询oss库……", false);
                    var ossRe = await SyncResUtil.GetResFileOssUrl(zipPath);
                    // Item1 reports success, and Item2 holds the OSS address on success or the
                    // error text on failure.
                    if (!ossRe.Item1)
                    {
                        thingInfo.ShowStatusMsg(title + "失败：", ossRe.Item2, false);
                        continue;
                    }

                    // Identifies this machine to the server in the form "HOST(user)".
                    var device = Environment.MachineName + "(" + Environment.UserName + ")";
                    var qq = await MyAddApi.GetMyAddApi().SyncResFileInfoAsync(thingInfo.ResApiInfo.ll_id,
                        ossRe.Item2, device, IsAutoClearSpace ? 1 : 0);
                    if (!qq.IsOk)
                    {
                        thingInfo.ShowStatusMsg(title + "失败：", qq.msg, false);
                        continue;
                    }

                    var rep = await SyncResUtil.PushResFileInfoToCloud(thingInfo);
                    if (!rep)
                    {
                        thingInfo.ShowStatusMsg(title + "失败：", "同步打标结果失败", false);
                        continue;
                    }

                    thingInfo.ShowStatusMsg(title, "上传成功", false);
                    // The zip is deleted only after a full success. After a failure it stays on
                    // disk and is reused on the next attempt.
                    CoreUtil.DeleteFile(zipPath, false, true);
                    // The sync status and the cloud icon are set only once every step has
                    // succeeded.
                    thingInfo.ResApiInfo.sync_status = 2;
                    thingInfo.IsShowCloudIcon = true;
                    thingInfo.HideStatusMsg();
                }
                catch (Exception e)
                {
                    // Exceptions are only logged, with the item's local_res_id and ll_id; the item
                    // keeps its last status message and the loop continues.
                    GlobalInfo.Log.Error(string.Format("上传{0}失败，id信息：{1}", thingInfo.ResApiInfo.local_res_id, thingInfo.ResApiInfo.ll_id), e);
                }
            }
        }
    }
}
