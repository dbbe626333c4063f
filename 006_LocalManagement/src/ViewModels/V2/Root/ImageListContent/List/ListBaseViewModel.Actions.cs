/*
 * Handles user actions on list items: opening the cloud download and upload dialogs, clicks and
 * double-clicks on images, dragging items out, and taking dropped file paths in. Most actions
 * first record a behavior id through GlobalCache and then hand off to a dialog, the detail view
 * model or ResDragDropUtil. Local and online items are routed differently throughout: a local item
 * is passed as the ThingInfo itself, while an online one is passed as its common resource info or
 * online DTO. Dropped and batch paths are appended to the shared GlobalCache.FastPathList before
 * the add window is shown.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels;
using LocalManagement.ViewModels.MyAdd;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using LocalManagement.Views;
using LocalManagement.Views.MyAdd;
using Microsoft.Win32;
using MImageWaterfallView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        #region 下载本地资源

        /// <summary>
        /// 下载本地资源
        /// </summary>
        public void DownloadLocalResFromCloud(ThingInfo thingInfo)
        {
            // Records List9, then wraps the single item in an array because the download dialog
            // takes a batch of items.
            GlobalCache.RecordUserBehavior(BehaviorUid.List9);

            DownloadLocalResViewModel.Show(new ThingInfo[] { thingInfo });
        }

        /// <summary>
        /// 上传或下载 uLocal资源
        /// </summary>
        /// <param name="thingInfo"></param>
        public void UploadOrDownloadULocalRes(ThingInfo thingInfo)

        {
            // Records List8, then opens cloud selection for just this item.
            GlobalCache.RecordUserBehavior(BehaviorUid.List8);                        
            SelectCloudViewModel.Show(thingInfo);
        }

        #endregion

        #region 图片点击

        /// <summary>
        /// 图片鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMouseDownImage(object sender, MouseButtonEventArgs e, ThingInfo thingInfo)
        {
            //点击资源
            if (RightMenuViewModel != null)
            {
                // Any open context menu is closed first, so a click on an image dismisses it; each
                // menu is null-checked because either may not have been created.
                RightMenuViewModel.HideMenu(false);
            }

            if (CollectRightMenuViewModel != null)
            {
                CollectRightMenuViewModel.HideMenu(false);
            }

            //显示详情
            if (e.ClickCount > 1)
            {
                // ClickCount above one means a triple click is also treated as a double click and
                // opens details.
                GlobalCache.RecordUserBehavior(BehaviorUid.List11);

                if (!thingInfo.IsOnline)
                {
                    // A local item opens the V2 detail screen in the detail window.
                    _ = IoC.Get<PelneZa.ViewModels.Detail.ResDetailMainViewModel>().ShowItemAsync(new LocalManagement.ViewModels.V2.Root.Detail.DetailViewModel(thingInfo));
                    return;
                }

                // An online item flagged as not downloadable shows a localized snackbar message
                // instead of its detail.
                if (thingInfo.IsOnlineResCannotDown)
                {
                    ShowSnackMsg(GetResourceString(24926));
                    return;
                }

                PelneZa.ViewModels.Detail.ResDetailMainViewModel search = IoC.Get<PelneZa.ViewModels.Detail.ResDetailMainViewModel>();
                // Online items reach the same detail view model through their online DTO and
                // AddOrUpdate rather than ShowItemAsync.
                search.AddOrUpdate(thingInfo.GetOnlineResDto(), 2, 0, 0);
                return;
            }

            // A single click starts a drag, using the same local/online split as the detail
            // branch.
            if (thingInfo.IsOnline)
            {
                ResDragDropUtil.OnMouseDownImage(sender, thingInfo.GetCommonResInfo());
                return;
            }

            ResDragDropUtil.OnMouseDownImage(sender, thingInfo);
        }
        #endregion

        #region 拖动图片

        /// <summary>
        /// 询问是否继续拖动
        /// </summary>
        /// <param name="obj"></param>
        public void QueryContinueDrag(object obj)
        {
            // Only ThingInfo items can be dragged; anything else ends the query with no call to
            // ResDragDropUtil.
            var data = obj as ThingInfo;
            if (data == null)
            {
                return;
            }

            if (!data.IsOnline)
            {
                // Local items pass the original object, matching what OnMouseDownImage handed over
                // when the drag started.
                ResDragDropUtil.QueryContinueDrag(obj);
                return;
            }

            ResDragDropUtil.QueryContinueDrag(data.GetCommonResInfo());
        }

        public async void PathGrid_OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            var data = e.Data;
            if (data == null)
            {
                return;
            }

            // Explorer drops carry FileDrop data as a string array of paths; other formats give
            // null, and both null and empty arrays end here.
            string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (paths == null || paths.Length <= 0)
            {
                return;
            }

            QuickOpenAddWin(paths.ToList());
        }

        public async void QuickOpenAddWin(List<string> data)
        {
            // Queued the way the old list's QuickOpenAddWin queues dropped paths; the add window's
            // file list takes them when it loads.
            if (data == null || !data.Any())
            {
                return;
            }

            GlobalCache.RecordUserBehavior(BehaviorUid.DropInFileNormalAdd);
            // AddRange appends, so these paths join any that are still queued from an earlier
            // drop.
            GlobalCache.FastPathList.AddRange(data);
            await AddMainViewModel.Show(DataType);
        }

        public async void FastBatchAddPicture(DataType dataType, List<string> pictureList)
        {
            // This product's fast batch add: the add window opens on its batch tab with the
            // queued paths (see AddWayViewModel).
            GlobalCache.IsFastBatchAdd = true;
            // The flag is set before the paths are queued and before the window opens.
            GlobalCache.FastPathList.AddRange(pictureList);
            await AddMainViewModel.Show(dataType);
        }


        #endregion

        #region 自动修复

        private bool IsRunRepair;

        public async void RunRepair()
        {
            // Guards against re-entry: a second call made while the first is still awaiting
            // returns at once, and the flag is cleared when the first call finishes.
            if (IsRunRepair)
            {
                return;
            }

            IsRunRepair = true;

            // The repair steps (encryption, package cache) are another product's and exist nowhere
            // in this tree; nothing more runs here.
            await Task.Yield();

            IsRunRepair = false;
        }


        #endregion

        #region 老数据转换标签数据

        public async Task HandleOldTagData()
        {
            
        }

        #endregion

        internal static string GetResourceString(int id)
        {
            // Looks up a localized string by its numeric id in the shared resource string table.
            return ResourceHost.StringTable.GetString(id);
        }
    }
}
