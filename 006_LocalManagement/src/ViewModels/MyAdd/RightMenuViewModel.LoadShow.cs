/*
 * Part of the right-click menu view model that builds the menu item models and switches which menu
 * is shown. LoadData replaces each item model with a new CommonModel and picks export captions
 * from DataType. It then calls SetMenuVisible(true). Show raises IsShowMenu after a short
 * asynchronous delay. HideMenu clears the single, multiple and online-not-downloaded menu flags
 * together.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 显示在线未下载的资源右键菜单
        /// </summary>
        public bool IsShowOnlineNotDownResMenu
        {
            get => isLoading;
            set { Set(ref isLoading, value); }
        }

        /// <summary>
        /// 充值铜币
        /// </summary>
        public CommonModel RechargeMoneyModel
        {
            get => rechargeMoneyModel;
            set
            {
                Set(ref rechargeMoneyModel, value);
            }
        }

        /// <summary>
        /// 开通贵族
        /// </summary>
        public CommonModel BuyNobleModel
        {
            get => activeModel;
            set
            {
                Set(ref activeModel, value);
            }
        }

        /// <summary>
        /// Base LoadData runs first, then every item model is rebuilt, so a repeat call discards
        /// earlier item state; SetMenuVisible comes last, once all models exist.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();
            RefreshModel = new CommonModel ();
            LookBigPictureModel = new CommonModel();
            CopyIdModel = new CommonModel();
            CollectMgntModel = new CommonModel();
            ModifyModel = new CommonModel();
            LookNasCacheSourceFileModel = new CommonModel();
            LookSourceFileModel = new CommonModel();
            ConvertMyAddModel = new CommonModel();
            // The caption is "导出场景" only when DataType is Scene; every other type, OnlineScene
            // included, gets "导出模型".
            ExportModel = new CommonModel(0, DataType == DataType.Scene ? "导出场景" : "导出模型", true, true, null, null);
            CompositePanoramaModel = new CommonModel();
            EditPanoramaModel = new CommonModel();
            UploadToCloudModel = new CommonModel();
            DeleteCloudModel = new CommonModel();
            MoveToRecycleModel = new CommonModel();
            DeleteSourceFileModel = new CommonModel();
            RechargeMoneyModel = new CommonModel();
            BuyNobleModel = new CommonModel();

            DownLoadManyModel = new CommonModel();
            LoveManyModel= new CommonModel();
            CompareManyModel = new CommonModel();
            CollectManyModel = new CommonModel();
            EditTagsManyModel = new CommonModel();
            EditStyleManyModel = new CommonModel();
            EditNameManyModel = new CommonModel();
            EditClassifyManyModel = new CommonModel();
            UploadToCloudManyModel = new CommonModel();
            ExportManyModel = new CommonModel(0, DataType == DataType.Scene ? "导出场景" : "导出模型", true, true, null, null);
            CompressManyModel = new CommonModel();
            DecompressManyModel = new CommonModel();
            CleanFolderManyModel = new CommonModel();
            DeleteResManyModel = new CommonModel();
            // The third argument is true only for Scene or OnlineScene, whereas both export models
            // pass true for every type.
            MergeResManyModel = new CommonModel(0, "合并为新场景", DataType == DataType.Scene || DataType == DataType.OnlineScene, true, null, null);
            SetMenuVisible(true);
        }

        public async void Show()
        {
            // Awaiting the delay returns control to the caller first, so IsShowMenu is set in the
            // continuation; being async void, callers cannot await it or catch its exceptions.
            await Task.Delay(1);
            IsShowMenu = true;
        }

        public void HideMenu()
        {
            // Clearing all three flags hides whichever of the single-item, multi-select or online
            // menu was open.
            IsShowMenu = false;
            IsShowMultipleMenu = false;
            IsShowOnlineNotDownResMenu = false;
        }
    }
}
