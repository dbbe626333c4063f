/*
 * Drives a tabbed resource browser: one DataTypeContent tab per resource type, with the selected
 * tab's classify, image-list and dynamic panels exposed for binding. LoadData fills the seven
 * tabs, hands any first-page search to the matching tab and selects that tab. It then starts the
 * delayed text-advert fetch and creates the task tip. Selecting a tab builds its three panel view
 * models once on a worker thread and keeps them on the tab, so later selections reuse them. The
 * Inspiration tab is gated by offline mode and account binding, and a refused selection is rolled
 * back. The current advert and cloud space info are pushed into every built tab.
 */
using PelneZa;
using PelneZa.Models;
using LocalManagement.ViewModels.MyAdd.Tip;
using LocalManagement.ViewModels.V2.Inspiration;
using LocalManagement.ViewModels.V2.Root;
using System;
using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Models.V2;
using LocalManagement.Models.V2.Api;
using LocalManagement.Apis;
using LocalManagement.ViewModels.MyAdd.Inspiration.Windows;

namespace LocalManagement.ViewModels.V2
{
    public class RootViewModel : ScreenEx
    {
        private readonly SearchResInfo _searchInfo;

        /// <summary>
        /// A search is kept only when it carries a keyword, a class id or a nonzero SourceId;
        /// otherwise FirstPageSearchInfo stays null and LoadData opens DesignStandard. A null
        /// argument also leaves it null: null != 0 makes the third test true, and null is then
        /// assigned.
        /// </summary>
        public RootViewModel(SearchResInfo searchInfo)
        {
            if (!string.IsNullOrEmpty(searchInfo?.keyword)
                || !string.IsNullOrEmpty(searchInfo?.classId)
                || searchInfo?.SourceId != 0)
            {
                _searchInfo = searchInfo;
            }

            Items = new ObservableCollection<DataTypeContent>();
        }

        public SearchResInfo FirstPageSearchInfo => _searchInfo;

        private AdvertInfo _textAdvertInfo;
        /// <summary>
        /// The setter raises no change notification; SetTextAdvertInfo stores the advert here so
        /// that tabs built later can be seeded from it.
        /// </summary>
        public AdvertInfo TextAdvertInfo
        {
            get => _textAdvertInfo;
            set
            {
                _textAdvertInfo = value;
            }
        }

        public ObservableCollection<DataTypeContent> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        public DataTypeContent SelectedItem
        {
            get => _selectedItem;
            set
            {
                // The returned task is not awaited, so the setter returns before the Inspiration
                // checks and panel building finish; passing true makes a user pick record a
                // behavior event.
                SetSelectedItem(value, true);

            }
        }

        public object ClassifyContent { get => classifyContent; set => Set(ref classifyContent, value); }
        public object ImageListContent { get => imageListContent; set => Set(ref imageListContent, value); }
        public object DynamicContent { get => dynamicContent; set => Set(ref dynamicContent, value); }
        public bool IsShowLeftContent { get => isShowLeftContent; set => Set(ref isShowLeftContent, value); }

        public TaskTipViewModel TaskTipViewModel
        {
            get => _taskTipViewModel;
            set => Set(ref _taskTipViewModel, value);
        }

        private bool isShowLeftContent = true;
        private ObservableCollection<DataTypeContent> _items;
        private DataTypeContent _selectedItem;
        private object classifyContent;
        private object imageListContent;
        private object dynamicContent;
        private TaskTipViewModel _taskTipViewModel;
        /// <summary>
        /// Items is cleared first so a repeated load does not duplicate tabs; the order of the list
        /// below is the tab order.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();

            Items.Clear();

            var list = new List<DataTypeContent>
            {
                new DataTypeContent(PelneZa.DataType.DesignStandard),
                new DataTypeContent(PelneZa.DataType.Bar),
                new DataTypeContent(PelneZa.DataType.View),
                new DataTypeContent(PelneZa.DataType.Course),
                new DataTypeContent(PelneZa.DataType.Atlas),
                new DataTypeContent(PelneZa.DataType.Topic),
                new DataTypeContent(PelneZa.DataType.Inspiration),
            };
            CoreUtil.AddRange(Items, list);

            var searchInfo = FirstPageSearchInfo;
            // Example: a kept search with res_type Course selects the Course tab and gives that
            // tab the search; with no search, DesignStandard is selected and no tab gets a search.
            var dataType = searchInfo == null ? PelneZa.DataType.DesignStandard : searchInfo.res_type;
            if (searchInfo != null)
            {
                var item = GetItem(dataType);
                if (item != null)
                {
                    item.FirstPageSearchInfo = searchInfo;
                }
            }

            // Awaited so the first tab's panels are built before the advert fetch starts and
            // before TaskTipViewModel is set.
            await SetSelectedItem(dataType);

            GetTextAdvertInfo();

            TaskTipViewModel = new TaskTipViewModel();
        }

        public async Task SetSelectedItem(DataType dataType)
        {
            await SetSelectedItem(GetItem(dataType), false);
        }

        /// <summary>
        /// Returns null when no tab has that type, and SetSelectedItem treats null as a no-op.
        /// </summary>
        public DataTypeContent GetItem(DataType dataType)
        {
            return Items.FirstOrDefault(t => t.DataType == dataType);
        }

        private async Task SetSelectedItem(DataTypeContent t, bool isClick)
        {
            if (t == null)
            {
                return;
            }

            // Inspiration needs online mode and a bound account. When the account is unbound, the
            // bind dialog is awaited and the binding is checked again, so binding inside the
            // dialog lets the selection proceed.
            if (t.DataType == PelneZa.DataType.Inspiration)
            {
                var isRejected = false;
                if (GlobalCache.IsOfflineMode)
                {
                    ShowMessage("");
                    isRejected = true;
                }

                if (!isRejected && !GlobalCache.IsOfflineMode && !GlobalCache.UserInfo.IsBindZhuoHu)
                {
                    await InspirationBindZhuoHuViewModel.Show();
                    if (!GlobalCache.UserInfo.IsBindZhuoHu)
                    {
                        isRejected = true;
                    }
                }

                if (isRejected)
                {
                    // Rollback: the previous type is captured before anything changes. After a
                    // short delay, the refused tab and then the previous tab are each assigned
                    // with a notification, so bound controls that already moved to the refused tab
                    // move back. With no previous selection, no tab matches and the selection
                    // becomes null.
                    var previousDataType = _selectedItem?.DataType;
                    await Task.Delay(100);
                    Set(ref _selectedItem, t, nameof(SelectedItem));
                    Set(ref _selectedItem, Items.FirstOrDefault(x => x.DataType == previousDataType), nameof(SelectedItem));
                    return;
                }
            }

            // Behavior is recorded before the same-item check, so clicking the already selected
            // tab still records an event; refused Inspiration clicks return earlier and record
            // nothing.
            if (isClick)
            {
                RecordLeftTabBehavior(t.DataType);
            }

            // Set returns false when this tab is already selected, which skips the panel refresh.
            if (!Set(ref _selectedItem, t, nameof(SelectedItem)))
            {
                return;
            }

            // Panels are built only the first time a tab is shown, and off the UI thread; after
            // that the tab reuses its view models.
            if (t.GetClassifyContent() == null)
            {
                await Task.Run(() => BuildContentViewModels(t));
            }

            ClassifyContent = t.GetClassifyContent();
            DynamicContent = t.GetDynamicContent();
            ImageListContent = t.GetImageListContent();
        }

        /// <summary>
        /// Inspiration tabs get the Ins view models and all other tabs get the generic ones for
        /// their data type. Image-list models receive SetTextAdvertInfo as a callback so they can
        /// update the advert.
        /// </summary>
        private void BuildContentViewModels(DataTypeContent item)
        {
            if (item.DataType != PelneZa.DataType.Inspiration)
            {
                item.ClassifyContent = new ClassifyContentViewModel(item.DataType, item);
                item.ImageListContent = new ImageListContentViewModel(item.DataType, item)
                {
                    SetAdvertInfo = SetTextAdvertInfo,
                };
                item.DynamicContent = new DynamicContentViewModel(item.DataType);
            }
            else
            {
                item.InsClassifyContent = new InsClassifyContentViewModel(item);
                item.InsImageListContent = new InsImageListContentViewModel(item)
                {
                    SetAdvertInfo = SetTextAdvertInfo,
                };
                item.InsDynamicContent = new InsDynamicContentViewModel();
            }

            // Re-applies the stored advert to every built tab, including this one, so a tab built
            // after the fetch finished still shows it; before the fetch completes, TextAdvertInfo
            // is null.
            SetTextAdvertInfo(TextAdvertInfo);
        }

        private void RecordLeftTabBehavior(PelneZa.DataType e)
        {
            // Types not listed below keep LeftTab1.
            BehaviorUid gf = BehaviorUid.LeftTab1;
            switch (e)
            {
                case PelneZa.DataType.DesignStandard:
                    gf = BehaviorUid.LeftTab1;
                    break;
                case PelneZa.DataType.Bar:
                    gf = BehaviorUid.LeftTab2;
                    break;
                case PelneZa.DataType.View:
                    gf = BehaviorUid.LeftTab3;
                    break;
                case PelneZa.DataType.Course:
                    gf = BehaviorUid.LeftTab4;
                    break;
                case PelneZa.DataType.Atlas:
                    gf = BehaviorUid.LeftTab5;
                    break;
                case PelneZa.DataType.Topic:
                    gf = BehaviorUid.LeftTab6;
                    break;
                case PelneZa.DataType.Inspiration:
                    gf = BehaviorUid.LeftTab7;
                    break;
            }
            GlobalCache.RecordUserBehavior(gf);
        }

        #region 辅助

        /// <summary>
        /// 隐藏左侧内容
        /// </summary>
        public void HideLeftContent()
        {
            // Toggles the visibility, so a second call shows the left content again.
            IsShowLeftContent = !IsShowLeftContent;
        }

        /// <summary>
        /// 跳转到搜索页面
        /// </summary>
        public void GotoOnlineResPage()
        {
            // Publishes DesignStandard to event-aggregator subscribers and records the action as
            // LeftTab8, the slot after the seven tab events.
            IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(DataType.DesignStandard);

            GlobalCache.RecordUserBehavior(BehaviorUid.LeftTab8);
        }
        #endregion

        #region 公共方法

        public async void GetTextAdvertInfo()
        {
            // Waits one second before the request. On failure it shows the localized text followed
            // by the server's msg and leaves the advert unchanged.
            await Task.Delay(1000);

            var results = await LocalManagement.Apis.PersonalApi.GetTextAdvertInfoAsync();
            if (results.IsOk)
            {
                SetTextAdvertInfo(results.data);
            }
            else
            {
                ShowMessage(LanguageManager.GetValue("api_text_advert_info_fail") + results.msg);
            }
        }
        public void SetTextAdvertInfo(AdvertInfo advertInfo)
        {
            TextAdvertInfo = advertInfo;
            foreach (var item in Items)
            {
                // Only tabs that have been built are updated. Unbuilt tabs receive the advert in
                // BuildContentViewModels. The Inspiration tab keeps its list in InsImageListContent.
                if (item.GetImageListContent() != null)
                {
                    switch (item.DataType)
                    {
                        case PelneZa.DataType.Inspiration:
                            // These casts assume each built tab holds the view-model type that
                            // BuildContentViewModels assigns for its data type.
                            var res = (InsImageListContentViewModel)item.InsImageListContent;
                            res.SetAdvertisementContent(advertInfo);
                            break;
                        default:
                            var reses = (ImageListContentViewModel)item.ImageListContent;
                            reses.SetAdvertisementContent(advertInfo);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 刷新云盘信息.
        /// </summary>
        public async void RefreshCloudSpaceInfo()
        {
            // A null result leaves every panel unchanged. Only built non-Inspiration tabs have
            // DynamicContent, and only those whose panel currently holds a cloud disk view are
            // updated.
            var result = await LocalManagement.ViewModels.V2.Root.DynamicContent.CloudDiskViewModel.GetCloudSpaceInfoAsync();
            if (result != null)
            {
                foreach (var item in Items)
                {
                    if (item.DynamicContent != null)
                    {
                        // The panel's current inner view is treated as a cloud disk view whenever
                        // it is set.
                        var cloudDisk = ((DynamicContentViewModel)item.DynamicContent).DynamicContent;
                        if (cloudDisk != null)
                        {
                            ((LocalManagement.ViewModels.V2.Root.DynamicContent.CloudDiskViewModel)cloudDisk).SetInfo(result);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
