/*
 * View model for the image list pane: it restores display preferences from
 * GlobalCache.LocalPluginConfig, rebuilds the filter and list view models on each LoadData, and
 * hooks the list into the classify trees. The preferences are image area height, the detail panel
 * and adaptive versus non-adaptive pictures. Bound property setters call the matching Change
 * method with saveConfg true, which records behavior, refilters the list and writes config.
 * LoadData calls the same methods with false, so restoring values neither saves nor records
 * anything. Other commands are forwarded to ImageViewModel or to the My Add and My Collect
 * classify view models. RefreshTitle builds the window title from the classify pane's list type,
 * the selected node and the search state.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Models.V2.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.V2.Root
{
    /// <summary>
    /// Many members cast Root.ClassifyContent to ClassifyContentViewModel, so they need that
    /// concrete type behind the root.
    /// </summary>
    public class ImageListContentViewModel : ScreenEx, Interfaces.IImageListContent
    {
        private readonly DataType dataType;
        private readonly DataTypeContent root;

        //当前类型 爬虫和我的收藏才有
        public DataType DataType
        {
            get { return dataType; }
        }

        //根节点
        public DataTypeContent Root
        {
            get { return root; }
        }

        public ImageListContentViewModel(DataType dataType, DataTypeContent root)
        {
            this.dataType = dataType;
            this.root = root;
        }

        /// <summary>
        /// Only ChangeLocalManagementItemHeight uses this. Each scheduled job records the zoom,
        /// writes the height to config and then returns a two-second Task.Delay.
        /// </summary>
        private readonly TaskStack _taskStack = new TaskStack();

        private Action<AdvertInfo> _ActionSetAdvertInfo;
        public Action<AdvertInfo> SetAdvertInfo
        {
            get { return _ActionSetAdvertInfo; }
            set { _ActionSetAdvertInfo = value; }
        }

        private ImageFilterViewModel _imageChoiceViewModel;

        public ImageFilterViewModel ImageFilterViewModel
        {
            get { return _imageChoiceViewModel; }
            set { Set(ref _imageChoiceViewModel, value); }
        }

        private ImageViewModel _ImageViewModel;

        public ImageViewModel ImageViewModel
        {
            get { return _ImageViewModel; }
            set { Set(ref _ImageViewModel, value); }
        }

        //图片详情展开状态
        private bool _isShowResDetailInfo = false;

        /// <summary>
        /// Setting from the view persists the value; LoadData instead restores it through
        /// ChangeIsShowResDetailInfo with saveConfg false.
        /// </summary>
        public bool IsShowResDetailInfo
        {
            get { return _isShowResDetailInfo; }
            set { ChangeIsShowResDetailInfo(value, true); }
        }

        //自适应图片状态
        private bool _isShowAdaptivePicture = false;

        /// <summary>
        /// This flag and IsShowNotAdaptivePicture are kept as opposites: a user change to either
        /// one sets the other to the inverse without saving.
        /// </summary>
        public bool IsShowAdaptivePicture
        {
            get { return _isShowAdaptivePicture; }
            set { ChangeIsShowAdaptivePicture(value, true); }
        }

        //非自适应图片状态
        private bool _isShowNotAdaptivePicture = false;

        public bool IsShowNotAdaptivePicture
        {
            get { return _isShowNotAdaptivePicture; }
            set { ChangeIsShowNotAdaptivePicture(value, true); }
        }

        //图片区域高度
        private int _LocalManagementItemHeight = 0;

        //图片区域高度
        public int LocalManagementItemHeight
        {
            // The getter returns the last value passed to ChangeLocalManagementItemHeight;
            // LoadData seeds it from config with a floor of 200.
            get { return _LocalManagementItemHeight; }
            set { ChangeLocalManagementItemHeight(value, true); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        //是否展示广告
        //软件广告默认可见
        private bool _isShowAdvertisement = true;

        /// <summary>
        /// 是否展示广告
        /// </summary>
        public bool IsShowAdvertisement
        {
            get { return _isShowAdvertisement; }
            set { Set(ref _isShowAdvertisement, value); }
        }

        //广告内容
        private string _adContent;

        /// <summary>
        /// 广告内容
        /// </summary>
        public string AdvertisementContent
        {
            get { return _adContent; }
            set { Set(ref _adContent, value); }
        }

        //广告内容链接
        private string _adContentLink;

        /// <summary>
        /// 广告内容链接
        /// </summary>
        public string AdvertisementContentLink
        {
            get { return _adContentLink; }
            // Stored without property change notification, unlike the other advert members;
            // ClickAdvertising reads it when the ad is clicked.
            set { _adContentLink = value; }
        }

        //重写加载数据事件
        public async override void LoadData()
        {
            // The steps below run on every LoadData call, so the filter and list view models are
            // rebuilt each time.
            base.LoadData();

            //获取图片区域高度
            int ImageAreaHeight = GetImageAreaHeight();
            // saveConfg false only updates the bound property. ImageViewModel is not touched here,
            // because a new one is created below with the same height.
            ChangeLocalManagementItemHeight(ImageAreaHeight, false);

            bool isShowResDetailInfo = GetIsShowResDetailInfo();
            ChangeIsShowResDetailInfo(isShowResDetailInfo, false);

            bool isShowAdaptivePicture = GetIsShowAdaptivePicture();
            ChangeIsShowAdaptivePicture(isShowAdaptivePicture, false);
            // With saveConfg false the Change methods do not sync each other, so the non-adaptive
            // flag is set here to the inverse.
            ChangeIsShowNotAdaptivePicture(!isShowAdaptivePicture, false);

            ImageFilterViewModel = new ImageFilterViewModel(DataType, Root);
            // TextAreaHeight is fixed at 24 while ImageAreaHeight comes from config.
            var imageViewModel = new ImageViewModel(this) { ImageAreaHeight = ImageAreaHeight, TextAreaHeight = 24 };
            // The previous list view model is kept so its handlers can be detached from the
            // classify trees below.
            var oldImageViewModel = ImageViewModel;
            ImageViewModel = imageViewModel;

            //等待分类加载完成
            var classifyContent = (ClassifyContentViewModel)Root.ClassifyContent;
            Func<bool> isLoadDataEnd = () => classifyContent.IsLoadDataEnd;
            // The handlers are attached only after the classify pane reports IsLoadDataEnd;
            // LoadData returns to its caller at this await.
            await isLoadDataEnd.WaitUntil(10, 50);

            // Delegate.Combine appends this list's handler and keeps the ones already attached, so
            // selecting a node still runs the tree's own logic first. Each run of LoadData first
            // removes the handlers it attached for the previous list view model.
            if (oldImageViewModel != null)
            {
                // Removing with a freshly created delegate works because delegates compare equal
                // when target and method match. Delegate.Remove returns null when no handler is
                // left.
                classifyContent.MyAddClassifyViewModel.SelNodeAction = (Action<TreeNode>)Delegate.Remove(
                classifyContent.MyAddClassifyViewModel.SelNodeAction,
                new Action<TreeNode>(oldImageViewModel.ShowLocalClassifyResList));
                classifyContent.MyCollectClassifyViewModel.SelNodeAction = (Action<FavoritesNode>)Delegate.Remove(
                classifyContent.MyCollectClassifyViewModel.SelNodeAction,
                new Action<FavoritesNode>(oldImageViewModel.ShowCollectClassifyResList));
                classifyContent.MyDownClassifyViewModel.SelNodeAction = (Action<TreeNode>)Delegate.Remove(
                classifyContent.MyDownClassifyViewModel.SelNodeAction,
                new Action<TreeNode>(oldImageViewModel.ShowOnlineClassifyResList));
            }

            // Combine with a null current value returns just the new delegate, so this also works
            // for a tree with no handler yet.
            classifyContent.MyAddClassifyViewModel
            .SelNodeAction = (Action<TreeNode>)Delegate.Combine(
            classifyContent.MyAddClassifyViewModel.SelNodeAction,
            new Action<TreeNode>(ImageViewModel.ShowLocalClassifyResList));

            classifyContent.MyCollectClassifyViewModel
            .SelNodeAction = (Action<FavoritesNode>)Delegate.Combine(
            classifyContent.MyCollectClassifyViewModel.SelNodeAction,
            new Action<FavoritesNode>(ImageViewModel.ShowCollectClassifyResList));

            classifyContent.MyDownClassifyViewModel
            .SelNodeAction = (Action<TreeNode>)Delegate.Combine(
            classifyContent.MyDownClassifyViewModel.SelNodeAction,
            new Action<TreeNode>(ImageViewModel.ShowOnlineClassifyResList));
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        public async void AddRes()
        {
            //统计
            GlobalCache.RecordUserBehavior(BehaviorUid.AddRes);
            // Adding stops here while old data is being converted, but the AddRes behavior is
            // already recorded above.
            if (MyAdd.Windows.OldDataToNewDataTipViewModel.IsOldDataConverting(true))
                return;
            //添加资源
            await MyAdd.AddMainViewModel.Show(DataType);
        }


        /// <summary>
        /// 刷新标题
        /// </summary>
        public void RefreshTitle(int count, bool isUpdateResTotal)
        {
            // Parts are joined with " - ". For example, the list type text "A", node "B" and 12
            // results give WindowResCount formatted with "A - B" and 12.
            List<string> strings = new List<string>();

            var listTypeText = Root.ClassifyContent.GetListTypeText();
            // Item1 of the tuple picks the branch below and Item2 is always the first title part.
            strings.Add(listTypeText.Item2);

            switch (listTypeText.Item1)
            {
                //我的添加
                case ListType.MyAdd:
                    // The pattern match appends the name only when a TreeNode is selected, so no
                    // selection adds no title part.
                    if ((Root.ClassifyContent as ClassifyContentViewModel).MyAddClassifyViewModel.GetSelectNode() is TreeNode nodeAdd)
                        strings.Add(nodeAdd.Name);

                    //更新选中资源节点的资源总量
                    if (isUpdateResTotal)
                        (Root.ClassifyContent as ClassifyContentViewModel).MyAddClassifyViewModel.ResTotal = count;
                    break;
                //我的下载
                case ListType.MyDown:
                    if ((Root.ClassifyContent as ClassifyContentViewModel).MyDownClassifyViewModel.GetSelectNode() is TreeNode nodeDown)
                        strings.Add(nodeDown.Name);

                    if (isUpdateResTotal)
                        (Root.ClassifyContent as ClassifyContentViewModel).MyDownClassifyViewModel.ResTotal = count;
                    break;
                //我的收藏
                case ListType.MyCollect:
                    if ((Root.ClassifyContent as ClassifyContentViewModel).MyCollectClassifyViewModel.GetSelectNode() is FavoritesNode nodeCollect)
                        strings.Add(nodeCollect.Name);

                    if (isUpdateResTotal)
                        (Root.ClassifyContent as ClassifyContentViewModel).MyCollectClassifyViewModel.UpdateSelectNodeResTotal(count);
                    break;
                //常用目录
                case ListType.MyOftenUse:
                    // The often-used list appends no node name; it only stores its total.
                    if (isUpdateResTotal) Root.ClassifyContent.OftenUseResTotal = count;
                    break;
                default:
                    break;
            }

            // Search state comes from the current ImageViewModel; a keyword search appends the
            // keyword between a localized prefix and a closing quote.
            if (ImageViewModel.ListSearchType == ListSearchType.SearchKeyword)
                strings.Add(string.Concat(LanguageManager.GetValue("KeywordSearch"), ImageViewModel.ListFilterInfo.Keyword, "”"));
            else if (ImageViewModel.ListSearchType == ListSearchType.SearchImage)
                strings.Add(LanguageManager.GetValue("SearchImage"));

            // The string.Format placeholders come from the localized WindowResCount text, with the
            // joined parts as argument 0 and count as argument 1.
            Title = $"{string.Format(LanguageManager.GetValue("WindowResCount"), $"{string.Join(" - ", strings)}", count)}";

            // SaveResTotal runs once, after whichever total above was updated.
            if (isUpdateResTotal)
                (Root.ClassifyContent as ClassifyContentViewModel).SaveResTotal();
        }

        /// <summary>
        /// 点击刷新按钮
        /// </summary>
        public void ClickRefreshButton()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.RefreshImageList);
            // Passing false keeps the current filter and only re-runs ResListFilter.
            RefreshImageList(false);
        }

        /// <summary>
        /// 点击广告
        /// </summary>
        public void ClickAdvertising()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Advertisement1);
            GlobalCache.OpenBrowserUrl(AdvertisementContentLink, OpenBrowserType.OpenWithSignin);
        }

        /// <summary>
        /// 关闭广告
        /// </summary>
        public void TurnOffAdvertising()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Advertisement2);
            // Only the text is cleared; IsShowAdvertisement keeps its value.
            AdvertisementContent = "";
        }

        /// <summary>
        /// 从Api设置 广告内容
        /// </summary>
        /// <param name="advertInfo"></param>
        public void SetAdvertisementContent(AdvertInfo advertInfo)
        {
            // A null advertInfo clears both content and link through the null-conditional access.
            AdvertisementContent = advertInfo?.ad_content;
            AdvertisementContentLink = advertInfo?.ad_link;
        }

        /// <summary>
        /// 刷新图片列表
        /// </summary>
        /// <param name="keyword">关键词筛选</param>
        public void RefreshImageList(bool isResetFilterValue = false, string keyword = null, string searchImage = null)
        {
            // Dispatcher.Invoke runs the delegate on the UI thread and blocks until it finishes,
            // so callers on other threads wait for the refresh.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // True reloads through LoadViewData with the given keyword or image; false
                // reapplies the existing filter and ignores keyword and searchImage.
                if (isResetFilterValue)
                    ImageViewModel.LoadViewData(true, keyword, searchImage);
                else
                    ImageViewModel.ResListFilter();
            });
        }

        /// <summary>
        /// 聚焦 搜索图片框
        /// </summary>
        public void FocusSearchTextBox()
        {
            (ImageFilterViewModel.View as Views.V2.Root.ImageListContent.ImageFilterView).SearchTextBox.Focus();
        }

        /// <summary>
        /// 删除已选择的资源
        /// </summary>
        public void DeleteSelectedItems()
        {
            // The selection is copied into an array before DeleteSourceFile receives it.
            ImageViewModel.DeleteSourceFile(ImageViewModel.GetSelectedItems().ToArray());
        }

        /// <summary>
        /// 复制Id
        /// </summary>
        public void CopyId()
        {
            var rightMenuVM = ImageViewModel.RightMenuViewModel;
            // ResInfo is cleared and the current selection is handed over before calling the right
            // menu's CopyId.
            rightMenuVM.ResInfo = null;
            rightMenuVM.ResInfos = ImageViewModel.GetSelectedItems();
            rightMenuVM.CopyId();
        }

        /// <summary>
        /// 获取我的添加分类节点Vm
        /// </summary>
        /// <returns>节点 or null</returns>
        private MyAddClassifyViewModel GetMyAddClassifyViewModel()
        {
            // Returns null unless the My Add pane is checked, so the command becomes a no-op
            // there.
            if ((Root.ClassifyContent as ClassifyContentViewModel).IsCheckedMyAdd)
                return (Root.ClassifyContent as ClassifyContentViewModel).MyAddClassifyViewModel as MyAddClassifyViewModel;
            return null;
        }

        /// <summary>
        /// 获取我的收藏分类节点Vm
        /// </summary>
        /// <returns>节点 or null</returns>
        private MyCollectClassifyViewModel GetMyCollectClassifyViewModel()
        {
            // Same check for My Collect. The two helpers are tested independently, so a command
            // reaches every pane that reports itself checked.
            if ((Root.ClassifyContent as ClassifyContentViewModel).IsCheckedMyCollect)
                return (Root.ClassifyContent as ClassifyContentViewModel).MyCollectClassifyViewModel as MyCollectClassifyViewModel;
            return null;
        }

        /// <summary>
        /// 上移一级分类
        /// </summary>
        public void MoveUpClassify()
        {
            var myAdd = GetMyAddClassifyViewModel();
            // Moving up is only offered for My Add; collect folders are not moved.
            if (myAdd == null) return;

            myAdd.MoveUpClassify();
        }

        /// <summary>
        /// 下移一级分类
        /// </summary>
        public void MoveDownClassify()
        {
            var myAdd = GetMyAddClassifyViewModel();
            if (myAdd == null) return;

            myAdd.MoveDownClassify();
        }

        /// <summary>
        /// 新增同级分类
        /// </summary>
        public void AddLevelClassify()
        {
            // In My Add this adds a sibling classify; in My Collect it creates a new collection.
            var myAdd = GetMyAddClassifyViewModel();
            if (myAdd != null)
                myAdd.AddLevelClassify();

            var myCollect = GetMyCollectClassifyViewModel();
            if (myCollect != null)
                myCollect.AddNewCollect();
        }

        /// <summary>
        /// 删除分类
        /// </summary>
        public void DeleteClassify()
        {
            // Each checked pane performs its own delete; neither path asks for confirmation here.
            var myAdd = GetMyAddClassifyViewModel();
            if (myAdd != null)
                myAdd.DeleteClassify();

            var myCollect = GetMyCollectClassifyViewModel();
            if (myCollect != null)
                myCollect.DeleteCollect();
        }

        /// <summary>
        /// 修改分类名称
        /// </summary>
        public void ModifyClassifyName()
        {
            var myAdd = GetMyAddClassifyViewModel();
            if (myAdd != null)
                myAdd.ModifyClassifyName();

            var myCollect = GetMyCollectClassifyViewModel();
            if (myCollect != null)
                myCollect.ModifyCollectName();
        }

        /// <summary>
        /// 改变图片区域高度
        /// </summary>
        private void ChangeLocalManagementItemHeight(int height, bool saveConfg)
        {
            // The value is stored unchanged; only GetImageAreaHeight enforces the 200 floor.
            int value = height;

            Set(ref _LocalManagementItemHeight, value, nameof(LocalManagementItemHeight));

            // Without saveConfg, the list view model and config are left alone, which LoadData
            // relies on.
            if (!saveConfg) return;

            // ImageViewModel is null only before LoadData has run once.
            if (ImageViewModel != null)
                ImageViewModel.ImageAreaHeight = value;

            // The behavior record and the config write run inside the scheduled job, not at the
            // moment the height changes.
            _taskStack.Schedule(() =>
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.ImageListZoom);
                GlobalCache.LocalPluginConfig.SetElementValue(new XElement("LocalManagementItemHeight", value));
                return Task.Delay(2000);
            });
        }

        /// <summary>
        /// 获取图片区域高度
        /// </summary>
        /// <returns></returns>
        private int GetImageAreaHeight()
        {
            var element = GlobalCache.LocalPluginConfig.Element("LocalManagementItemHeight");
            // A missing, unparsable or small value falls back to 200. For example, "150" gives
            // 200, "260" gives 260 and "abc" gives 200.
            if (element == null) return 200;
            if (Int32.TryParse(element.Value, out int height))
            {
                if (height < 200) return 200;
                else return height;
            }
            else return 200;
        }

        /// <summary>
        /// 改变是否查看编辑资源
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="saveConfg"></param>
        private void ChangeIsShowResDetailInfo(bool isShow, bool saveConfg)
        {
            // Set raises the change for IsShowResDetailInfo even though this method is called from
            // that property's own setter.
            Set(ref _isShowResDetailInfo, isShow, nameof(IsShowResDetailInfo));
            if (!saveConfg) return;

            GlobalCache.RecordUserBehavior(BehaviorUid.SettingView1);
            // The type pattern skips the refilter while ImageViewModel is null; otherwise the list
            // is refiltered to apply the new layout.
            if (ImageViewModel is ImageViewModel ResImagesVM)
                ResImagesVM.ResListFilter();
            GlobalCache.LocalPluginConfig.SetElementValue(new XElement("IsShowResDetailInfo", isShow));
        }

        /// <summary>
        /// 获取是否查看编辑资源
        /// </summary>
        /// <returns></returns>
        private bool GetIsShowResDetailInfo()
        {
            var element = GlobalCache.LocalPluginConfig.Element("IsShowResDetailInfo");
            // Detail info defaults to shown when the key is missing or cannot be parsed as a bool.
            if (element == null) return true;
            if (Boolean.TryParse(element.Value, out bool isShow))
            {
                return isShow;
            }
            else return true;
        }

        /// <summary>
        /// 改变自适应图片状态
        /// </summary>
        private void ChangeIsShowAdaptivePicture(bool isShow, bool saveConfg)
        {
            Set(ref _isShowAdaptivePicture, isShow, nameof(IsShowAdaptivePicture));
            if (!saveConfg) return;

            // The partner is updated with saveConfg false, which stops it from calling back into
            // this method and recursing.
            ChangeIsShowNotAdaptivePicture(!isShow, false);
            GlobalCache.RecordUserBehavior(BehaviorUid.SettingView2);
            if (ImageViewModel is ImageViewModel ResImagesVM)
                ResImagesVM.ResListFilter();
            GlobalCache.LocalPluginConfig.SetElementValue(new XElement("IsShowAdaptivePicture", isShow));
        }

        /// <summary>
        /// 获取自适应图片状态
        /// </summary>
        /// <returns></returns>
        private bool GetIsShowAdaptivePicture()
        {
            var element = GlobalCache.LocalPluginConfig.Element("IsShowAdaptivePicture");
            // Adaptive pictures default to on when the key is missing or unreadable.
            if (element == null) return true;
            if (Boolean.TryParse(element.Value, out bool isShow))
            {
                return isShow;
            }
            else return true;
        }

        /// <summary>
        /// 改变非自适应照片状态
        /// </summary>
        private void ChangeIsShowNotAdaptivePicture(bool isShow, bool saveConfg)
        {
            Set(ref _isShowNotAdaptivePicture, isShow, nameof(IsShowNotAdaptivePicture));
            if (!saveConfg) return;

            // The adaptive flag is mirrored without saving, so behavior and config are written
            // once per change.
            ChangeIsShowAdaptivePicture(!isShow, false);
            GlobalCache.RecordUserBehavior(BehaviorUid.SettingView3);
            if (ImageViewModel is ImageViewModel ResImagesVM)
                ResImagesVM.ResListFilter();
            // Only the adaptive flag is persisted, so turning non-adaptive on writes false under
            // IsShowAdaptivePicture.
            GlobalCache.LocalPluginConfig.SetElementValue(new XElement("IsShowAdaptivePicture", !isShow));
        }
    }
}
