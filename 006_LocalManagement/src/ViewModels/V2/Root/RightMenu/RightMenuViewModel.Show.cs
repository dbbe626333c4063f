/*
 * Builds and toggles a right-click menu. LoadData creates one CommonModel per menu entry. It picks
 * the export entries' text key and the merge entry's extra flag from DataType, then calls
 * SetIsBusy(true). Show sets IsShowMenu after a short delay unless the menu is already open.
 * HideMenu clears the single, multiple and not-downloaded menu flags together. Both record a
 * behavior id through GlobalCache; HideMenu does so only when asked, choosing the id by whether
 * DetailVm is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.V2.Root.Detail;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// MainViewModel：右边菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        #region 属性

        /// <summary>
        /// 没有下载
        /// </summary>
        public bool IsShowOnlineNotDownResMenu
        {
            get { return isReady; }

            // The property name is passed to Set as a literal string, so it has to be updated by
            // hand if the property is renamed; the value is stored in isReady.
            set { this.Set(ref isReady, value, "IsShowOnlineNotDownResMenu"); }
        }

        /// <summary>
        /// 充值
        /// </summary>
        public CommonModel RechargeMoneyModel
        {
            get { return pendingModel; }

            // The value is stored in pendingModel.
            set { this.Set(ref pendingModel, value, "RechargeMoneyModel"); }
        }

        /// <summary>
        /// 购买贡献度
        /// </summary>
        public CommonModel BuyNobleModel
        {
            get { return buyNobleModel; }

            set { this.Set(ref buyNobleModel, value, "BuyNobleModel"); }
        }

        #endregion

        #region 加载数据

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            // Each entry is built with 0, a string key and true. Every call to LoadData replaces
            // all of these models with new instances.
            RefreshModel = new CommonModel(0, "RefreshItem", true);

            LookBigPictureModel = new CommonModel(0, "LookBigPictureItem", true);

            CopyIdModel = new CommonModel(0, "CopyIdItem", true);

            CollectMgntModel = new CommonModel(0, "CollectMgntItem", true);

            ModifyModel = new CommonModel(0, "ModifyItem", true);

            LookNasCacheSourceFileModel = new CommonModel(0, "LookNasCacheSourceFileItem", true);

            LookSourceFileModel = new CommonModel(0, "LookSourceFileItem", true);

            ConvertMyAddModel = new CommonModel(0, "ConvertMyAdd", true);

            // DuiHaoWa data uses "RightMenuExportDuiHaoWaItemName" and every other DataType uses
            // "RightMenuExportItemName"; ExportManyModel below follows the same rule.
            ExportModel = new CommonModel(0, DataType == DataType.DuiHaoWa ? "RightMenuExportDuiHaoWaItemName" : "RightMenuExportItemName", true);

            CompositePanoramaModel = new CommonModel(0, "CompositePanoramaItem", true);

            EditPanoramaModel = new CommonModel(0, "EditPanoramaItem", true);

            UploadToCloudModel = new CommonModel(0, "UploadToCloudItem", true);

            DeleteCloudModel = new CommonModel(0, "DeleteCloudItem", true);

            MoveToRecycleModel = new CommonModel(0, "RightMenuMoveToRecycleName", true);

            DeleteSourceFileModel = new CommonModel(0, "DeleteSourceFileItem", true);

            RechargeMoneyModel = new CommonModel(0, "RechargeMoney", true);

            BuyNobleModel = new CommonModel(0, "BuyNoble", true);

            DownLoadManyModel = new CommonModel(0, "BtnDownload", true);

            LoveManyModel = new CommonModel(0, "BtnLove", true);

            CompareManyModel = new CommonModel(0, "BtnCompare", true);

            CollectManyModel = new CommonModel(0, "BtnCollect", true);

            EditTagsManyModel = new CommonModel(0, "BtnEditTags", true);

            EditStyleManyModel = new CommonModel(0, "BtnEditStyle", true);

            EditNameManyModel = new CommonModel(0, "BtnEditName", true);

            EditClassifyManyModel = new CommonModel(0, "BtnEditClassify", true);

            UploadToCloudManyModel = new CommonModel(0, "BtnUploadToCloud", true);

            ExportManyModel = new CommonModel(0, DataType == DataType.DuiHaoWa ? "RightMenuExportDuiHaoWaItemName" : "RightMenuExportItemName", true);

            CompressManyModel = new CommonModel(0, "BtnCompress", true);

            DecompressManyModel = new CommonModel(0, "BtnDecompress", true);

            CleanFolderManyModel = new CommonModel(0, "BtnCleanFolder", true);

            DeleteResManyModel = new CommonModel(0, "BtnDeleteRes", true);

            // This uses a four-argument constructor. Its third argument is true only for DuiHaoWa
            // or YuanPicture data; for any other DataType, such as a plain one, it is false.
            MergeResManyModel = new CommonModel(0, "BtnMergeRes", DataType == DataType.DuiHaoWa || DataType == DataType.YuanPicture, true);

            SetIsBusy(true);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        public async void Show()
        {
            // If the menu is already open, Show returns at once with no delay and no behavior
            // record.
            if (IsShowMenu == true)
            {
                return;
            }

            // Waits about 100 ms in a task started with Task.Factory.StartNew before continuing;
            // the -1 result is discarded.
            Task<int> rTaskSleepMs100 = Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);

                return -1;
            });

            await rTaskSleepMs100;

            // This is set only after the wait, so the menu appears roughly 100 ms after Show is
            // called.
            IsShowMenu = true;

            GlobalCache.RecordUserBehavior(BehaviorUid.List12);
        }

        /// <summary>
        /// 隐藏右键菜单
        /// </summary>
        public void HideMenu(bool isRecord = true)
        {
            // All three menu flags are cleared together, whichever menu was showing.
            IsShowMenu = false;

            IsShowMultipleMenu = false;

            IsShowOnlineNotDownResMenu = false;

            // Passing false hides the menus without recording any behavior.
            if (isRecord == true)
            {
                // With no DetailVm the hide is recorded as List14; otherwise it is recorded as
                // DetailPicture7.
                if (DetailVm == null)
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.List14);
                }
                else
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture7);
                }
            }
        }

        #endregion
    }
}
