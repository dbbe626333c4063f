/*
 * Drives the image resource list: it builds a ListParamInfo from a keyword, image, class id, the
 * filter panels or a classify tree node, and passes it to LoadFilteredListAsync. That method runs
 * the load on a TaskStack and records the parameters in ListFilterInfo, which paging and reloads
 * then reuse. Each incoming item is filled in from one of two dictionaries before it is added to
 * Items: online items from the download cache, local items from the added-resource cache. Nearly
 * every entry point clears Items first, and keyword or classify loads reset the filter panels
 * before building new parameters.
 */
namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
    using LocalManagement.Utils;
    using LocalManagement.Enums;
    using LocalManagement.Views.V2.Root.ImageListContent;
    using LocalManagement.Models.Api;
    using LocalManagement.Views;
    using LocalManagement.Models;
    using System;
    using System.Linq;
    using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter;
    using LocalManagement.Models.V2;
    using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
    using LocalManagement.Views.V2.Root.ImageListContent.Filter;
    using LocalManagement.Views.V2.Root.ImageListContent.Filter.Part;
    using PelneZa;

    public partial class ImageViewModel : OnlineResFunction
    {
        /// <summary>
        /// Parent list content; the root view model and the filter panels are reached through it.
        /// </summary>
        private readonly ImageListContentViewModel contentViewModel;
        private ImageView imageView;
        /// <summary>
        /// Shared by every load, so page, filter and classify requests all go through one queue.
        /// </summary>
        private readonly TaskStack taskStack;
        private ListSearchType listSearchType;

        public ImageViewModel(ImageListContentViewModel contentViewModel)
        {
            this.contentViewModel = contentViewModel;
            taskStack = new TaskStack();
            // Copied once at construction, so a later change of the parent's DataType does not
            // reach list parameters built here.
            DataType = contentViewModel.DataType;
            Items = new System.Collections.ObjectModel.ObservableCollection<ThingInfo>();
            NoDataTipViewModel = new NoDataTipViewModel(this);
            MyAddDataCacheDic = new Dictionary<string, ThingInfo>();
            MyDownDataCacheDic = new Dictionary<string, string>();
        }

        private ImageListContentViewModel GetContentViewModel()
        {
            return contentViewModel;
        }

        private ImageView GetImageView()
        {
            return imageView;
        }

        private void SetImageView(ImageView value)
        {
            imageView = value;
        }

        private ListType GetListType()
        {
            // The list type comes from the root's classify content, so it follows whichever tree
            // (added, downloaded, collected) is currently active.
            return GetListType(((DataTypeContent)GetRoot(GetContentViewModel())).ClassifyContent);
        }

        public ListSearchType ListSearchType
        {
            get { return listSearchType; }
            set { listSearchType = value; }
        }

        /// <summary>
        /// Keyed by the string of an online item's id from GetLlId; the value is handed to
        /// GetOnlineResFullPath when a matching item is loaded.
        /// </summary>
        public Dictionary<string, string> MyDownDataCacheDic;

        /// <summary>
        /// Keyed by local resource id; the stored item is the source that FillThingDetails copies
        /// related state, path, images, detail info and renderers from.
        /// </summary>
        public Dictionary<string, ThingInfo> MyAddDataCacheDic;

        /// <summary>
        /// The first view load runs Init (right menus, first page); later loads reload the current list.
        /// </summary>
        protected override async void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            // Init runs on every load, with the flag passed through, before any reload.
            Init(isFirstLoadView, view);
            if (!isFirstLoadView)
                await ReloadCurrentAsync();
        }

        /// <summary>
        /// Volatile because it is written inside scheduled load work and read by paging and reload
        /// callers.
        /// </summary>
        public volatile ListParamInfo ListFilterInfo;

        public void LoadViewData(bool isResetFilterValue = true, string keyword = null, string searchImage = null, int? classId = null)
        {
            if (isResetFilterValue)
            {
                // A non-empty keyword resets only the content filter and keeps the image filter
                // values; without a keyword both are reset.
                ResetFilters(!string.IsNullOrEmpty(keyword));
            }

            Items.Clear();

            var listParam = new ListParamInfo(GetListType(), DataType);


            if (!string.IsNullOrEmpty(keyword))
            {
                listParam.Keyword = keyword;
            }

            if (!string.IsNullOrEmpty(searchImage))
            {
                listParam.SearchImage = searchImage;
            }

            // The class id is written to the field that matches the current list type; for any
            // other list type it is ignored.
            if (classId != null)
            {
                if (listParam.ListType == ListType.MyAdd)
                {
                    listParam.LocalClassId = classId;
                }
                else if (listParam.ListType == ListType.MyDown)
                {
                    listParam.DownClassId = classId;
                }
                else if (listParam.ListType == ListType.MyCollect)
                {
                    listParam.CollectClassId = classId;
                }
            }

            // Started without awaiting, so this method returns before the list has loaded.
            var task = LoadListAsync(listParam);

            return;
        }

        public async Task GotoResListNextPage()
        {
            System.Diagnostics.Debug.WriteLine("载入下一页");

            // Not awaited, so the returned task finishes before the next page has loaded.
            var task = GotoListNextPage();
        }

        /// <summary>
        /// 加载下一页（数据已到底时不加载）
        /// </summary>
        private async Task GotoListNextPage()
        {
            if (ListFilterInfo == null || ListFilterInfo.IsDataEnd)
            {
                return;
            }
            // Mutates the same object held in ListFilterInfo, so the page number advances before
            // the scheduled load runs, e.g. PageIndex 2 becomes 3 and page 3 is requested.
            ListFilterInfo.PageIndex++;
            await LoadFilteredListAsync(ListFilterInfo);
        }

        private async Task LoadListAsync(ListParamInfo listParam)
        {
            // Returns without awaiting the load, so callers that await this method resume as soon
            // as the load is scheduled.
            var task = LoadFilteredListAsync(listParam);
        }

        private async Task LoadFilteredListAsync(ListParamInfo listParam)
        {
            // Scheduled on the list's TaskStack, so of loads asked in quick succession only the
            // latest runs.
            await taskStack.Schedule(async () =>
            {
                try
                {
                    // Set inside the scheduled work so ListFilterInfo reflects the load that
                    // actually runs, not one that was superseded.
                    ListFilterInfo = listParam;

                    await LoadListCore(listParam, null);
                }
                catch(Exception e)
                {
                    // Failures are logged and swallowed, so a failed load leaves Items as it was
                    // after the caller cleared it.
                    GlobalInfo.Log.Warn(ResourceHost.StringTable.Get(1015, e));
                }
            });
        }

        private async Task ReloadCurrentAsync()
        {
            // Falls back to default parameters for the current list type when no load has run yet.
            await LoadListAsync(ListFilterInfo ?? new ListParamInfo(GetListType(), DataType));
        }

        private void FillThingDetails(ThingInfo item)
        {
            try
            {
                var resApiInfo = (ResApiInfo)GetResApiInfo(item);

                // Online items only get download-cache data and return here; the local-resource
                // steps below never apply to them.
                if (GetIsOnline(item))
                {
                    var downKey = GetLlId(resApiInfo).ToString();

                    if (MyDownDataCacheDic.ContainsKey(downKey))
                    {
                        item.IsHaveSourceFile = true;

                        // Set together with IsHaveSourceFile whenever the item's id is in the
                        // download cache.
                        item.Status = 3;

                        item.GetOnlineResFullPath(MyDownDataCacheDic[downKey]);
                    }

                    return;
                }

                SetIsShowCloudIcon(item, resApiInfo.sync_status == 2);

                var localResId = (string)GetLocalResId(resApiInfo);

                // Items with no local id, or one missing from the added-resource cache, keep only
                // the cloud-icon flag.
                if (string.IsNullOrEmpty(localResId) || MyAddDataCacheDic.ContainsKey(localResId) == false)
                {
                    return;
                }

                item.IsHaveSourceFile = true;

                var localItem = MyAddDataCacheDic[localResId];

                SetIsRelated(item, GetIsRelated(localItem));
                SetResPath(item, GetResPath(localItem));
                item.ImageList = localItem.ImageList;
                item.ResDetailInfo = (LocalRes)GetResDetailInfo(localItem);
                item.RendererList = localItem.RendererList;

                // Runs after the copied fields are set, since both calls work on the filled-in
                // item.
                InvokeUpdateLocalResStructType(item);
                InvokeHandleInspiration(item);
            }
            catch(Exception e)
            {
                LogUtil.Logger.Error(e, ResourceHost.StringTable.Get(28006));
            }
        }

        private async void AppendThingsAsync(List<ThingInfo> thingInfos, bool isFirstPage)
        {
            if (isFirstPage)
            {
                // Only the first page replaces the list; later pages append.
                Items.Clear();
            }

            foreach (var thingInfo in thingInfos)
            {
                // Details are filled before Add, so each item enters the collection already
                // complete.
                FillThingDetails(thingInfo);

                Items.Add(thingInfo);
            }
        }

        #region 过滤筛选

        private void ResetFilters(bool isUpdateOnlyKeyword)
        {
            Items.Clear();

            // Reached through the root's image list content, not through this list's own parent.
            var imageFilterViewModel = (ImageFilterViewModel)GetImageFilterViewModel(GetImageListContent(GetRoot(GetContentViewModel())));

            if (isUpdateOnlyKeyword == false)
            {
                imageFilterViewModel.ResetValue();
            }

            ((FilterBaseViewModel)GetContentViewModel(imageFilterViewModel)).ResetValue();
        }

        public void ResListFilter()
        {
            var imageFilter = (ImageFilterViewModel)GetImageFilterViewModel(GetContentViewModel());

            Items.Clear();

            var classifyContentViewModel = (ClassifyContentViewModel)GetClassifyContent(GetRoot(GetContentViewModel()));

            var listParam = new ListParamInfo(GetListType(), DataType);

            // Only a keyword search takes the image filter's values; any other search type clears
            // them and adds nothing from that panel.
            if (ListSearchType == ListSearchType.SearchKeyword)
            {
                imageFilter.SetFilterParams(listParam);
            }
            else
            {
                imageFilter.ResetValue();
            }

            var filterContent = GetContentViewModel(imageFilter);

            InvokeSetFilterParams(filterContent, listParam);

            var rendererViewModel = (RendererViewModel)GetRendererViewModel(filterContent);

            // The renderer, style, tag, star and sort panels may be absent and are skipped when
            // null.
            if (rendererViewModel != null)
            {
                rendererViewModel.SetFilterParams(listParam);
            }

            var filterBaseViewModel = (FilterBaseViewModel)filterContent;

            filterBaseViewModel.StyleViewModel?.SetFilterParams(listParam);

            filterBaseViewModel.TagViewModel?.SetFilterParams(listParam);

            filterBaseViewModel.StarViewModel?.SetFilterParams(listParam);

            ((SortViewModel)GetSortViewModel(filterContent))?.SetFilterParams(listParam);

            // Class ids come from the classify panel that matches the list type; other list types
            // add no class filter.
            switch (listParam.ListType)
            {
                case ListType.MyAdd:
                    {
                        classifyContentViewModel.MyAddClassifyViewModel
                            .SetFilterParams(listParam);

                        break;
                    }
                
                case ListType.MyDown:
                    {
                        classifyContentViewModel.MyDownClassifyViewModel
                            .SetFilterParams(listParam);

                        break;
                    }

                case ListType.MyCollect:
                    {
                        classifyContentViewModel.MyCollectClassifyViewModel
                            .SetFilterParams(listParam);
                        break;
                    }
            }

            if (IsDebug)
            {
                var s = listParam.GetDictionary().Select(x => $"{x.Key} :{x.Value}");

                foreach (var r in s)
                {
                    System.Diagnostics.Debug.WriteLine(r);
                }
            }

            // Starts a fresh load from the first page with the combined parameters, without
            // awaiting it.
            LoadListAsync(listParam);
        }

        #endregion

        #region 本地分类

        public void ShowLocalClassifyResList(TreeNode classifyNode)
        {
            RecordUserBehavior(LocalManagement.BehaviorUid.Classify1);

            // Default nodes skip the permission check; other nodes stop here when CanUseClassify
            // refuses the class id.
            if (classifyNode.IsDefaultNode == false && CanUseClassify(false, DataType, Convert.ToInt32(classifyNode.Id), true) == false)
            {
                return;
            }

            ResetFilters(false);

            // Always loads the added-resource list, whatever list type is current; a default node
            // leaves LocalClassId unset and loads the whole list.
            var listParam = new ListParamInfo(ListType.MyAdd, DataType);

            if (classifyNode.IsDefaultNode == false)
            {
                listParam.LocalClassId = classifyNode.Id;
            }

            LoadListAsync(listParam);
        }

        #endregion

        #region 在线分类

        public void ShowOnlineClassifyResList(TreeNode classifyNode)
        {
            RecordUserBehavior(LocalManagement.BehaviorUid.Classify1);

            // Same check as the local tree, but with the online flag set to true.
            if (classifyNode.IsDefaultNode == false && CanUseClassify(true, DataType, Convert.ToInt32(classifyNode.Id), true) == false)
            {
                return;
            }

            ResetFilters(false);

            // Always loads the downloaded list; a default node leaves DownClassId unset and loads
            // the whole list.
            var listParam = new ListParamInfo(ListType.MyDown, DataType);

            if (classifyNode.IsDefaultNode == false)
            {
                listParam.DownClassId = classifyNode.Id;
            }

            LoadListAsync(listParam);
        }

        #endregion
    }
}
