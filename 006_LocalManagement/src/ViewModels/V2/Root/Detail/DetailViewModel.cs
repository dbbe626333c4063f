using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    /// <summary>
    /// 详情小窗口
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 缩略信息
        /// </summary>
        private ThingInfo thingInfo;
        /// <summary>
        /// 在线获取到的信息
        /// </summary>
        private PullResApiInfo pullResApiInfo;
        /// <summary>
        /// 图片列表
        /// </summary>
        private ObservableCollection<LocalResImg> imageItems;
        /// <summary>
        /// 选中的大图
        /// </summary>
        private LocalResImg selImageItem;
        /// <summary>
        /// 资源名称
        /// </summary>
        private string resName;
        /// <summary>
        /// 资源信息摘要
        /// </summary>
        private string resInfoSummary;
        /// <summary>
        /// 标签列表
        /// </summary>
        private ObservableCollection<TagNode> tagItems;
        /// <summary>
        /// 是否收藏
        /// </summary>
        private bool isCheckStar;
        /// <summary>
        /// 收藏数量
        /// </summary>
        private int starCount;
        /// <summary>
        /// 选中的资源分类
        /// </summary>
        private TreeNode selClassify;
        /// <summary>
        /// 选中的分类名称
        /// </summary>
        private string selClassifyName;
        /// <summary>
        /// 样式
        /// </summary>
        private CommonModel selStyle;
        /// <summary>
        /// 渲染器列表
        /// </summary>
        private ObservableCollection<CommonModel> rendererItems;
        /// <summary>
        /// 渲染器
        /// </summary>
        private CommonModel selRenderer;

        /// <summary>
        /// 文件列表
        /// </summary>
        private ObservableCollection<FileDetailInfo> fileItems;
        /// <summary>
        /// 选中的文件
        /// </summary>
        private FileDetailInfo selFileItem;
        /// <summary>
        /// 文件列表右键菜单
        /// </summary>
        private RightMenuViewModel rightMenuViewModel;
        /// <summary>
        /// 是否显示文件列表右键菜单
        /// </summary>
        private bool isShowFileListRightMenu;
        /// <summary>
        /// 最大支持的版本
        /// </summary>
        private ObservableCollection<CommonModel> maxVersionsModel;
        /// <summary>
        /// 执行文件
        /// </summary>
        private CommonModel executeFileModel;
        /// <summary>
        /// 打开路径
        /// </summary>
        private CommonModel openResPathModel;

        /// <summary>
        /// 是否显示上一张图片的箭头按钮
        /// </summary>
        private bool isShowPreviousPictureBtn;
        /// <summary>
        /// 是否显示下一张图片的箭头按钮
        /// </summary>
        private bool isShowNextPictureBtn;

        /// <summary>
        /// 是否显示全景视图
        /// </summary>
        private bool isPanorama;

        /// <summary>
        /// 是否显示样式
        /// </summary>
        private bool _isShowStyle;
        /// <summary>
        /// 是否存在源文件
        /// </summary>
        private bool _isHaveSourceFile;
        /// <summary>
        /// 大图是否存在源文件
        /// </summary>
        private bool isPictureHaveSourceFile;
        /// <summary>
        /// 是否显示上传到云端按钮
        /// </summary>
        private bool isShowUploadCloudButton;
        /// <summary>
        /// 是否显示网盘下载按钮
        /// </summary>
        private bool isShowCloudDownButton;
        /// <summary>
        /// 是否显示重新上传按钮
        /// </summary>
        private bool isShowUploadCloudAgainButton;

        /// <summary>
        /// 收藏夹列表
        /// </summary>
        private ObservableCollection<CommonModel> starItems;
        /// <summary>
        /// 当前选中的收藏夹
        /// </summary>
        private CommonModel selStarItem;
        /// <summary>
        /// 收藏按钮的文本
        /// </summary>
        private string starText = "收藏";

        /// <summary>
        /// 常用按钮的文本
        /// </summary>
        private string _oftenUseBtnText;

        /// <summary>
        /// All bound collections are created here so bindings and lookups such as the StarItems
        /// search in SetStars never meet a null collection.
        /// </summary>
        public DetailViewModel(ThingInfo resInfo)
        {
            ResInfo = resInfo;
            ImageItems = new ObservableCollection<LocalResImg>();
            TagItems = new ObservableCollection<TagNode>();
            RendererItems = new ObservableCollection<CommonModel>();
            FileItems = new ObservableCollection<FileDetailInfo>();
            MaxVersionsModel = new ObservableCollection<CommonModel>();
            StarItems = new ObservableCollection<CommonModel>();
        }

        /// <summary>
        /// 缩略信息
        /// </summary>
        public ThingInfo ResInfo { get => thingInfo; set => thingInfo = value; }
        /// <summary>
        /// 获取在线获取到的资源信息
        /// </summary>
        private PullResApiInfo GetPullResApiInfo() => pullResApiInfo;
        /// <summary>
        /// 设置在线获取到的资源信息
        /// </summary>
        private void SetPullResApiInfo(PullResApiInfo value) => pullResApiInfo = value;
        /// <summary>
        /// 图片列表
        /// </summary>
        public ObservableCollection<LocalResImg> ImageItems { get => imageItems; set => Set(ref imageItems, value); }
        /// <summary>
        /// 选中的大图
        /// </summary>
        public LocalResImg SelImageItem
        {
            get => selImageItem;
            // Changes from the view go through this setter and are recorded as user behaviour.
            // Code that selects an image without recording calls SetSelImageItem directly.
            set => SetSelImageItem(value, true);
        }
        /// <summary>
        /// 选中大图
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isRecord">是否记录</param>
        public void SetSelImageItem(LocalResImg value, bool isRecord = false)
        {
            if (isRecord)
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture4);
            Set(ref selImageItem, value);
            // This runs after the field is set, so it works on the newly selected image.
            MouseEnterImage();
        }
        /// <summary>
        /// 资源名称
        /// </summary>
        public string ResName { get => resName; set => Set(ref resName, value); }
        /// <summary>
        /// 信息摘要
        /// </summary>
        public string ResInfoSummary { get => resInfoSummary; set => Set(ref resInfoSummary, value); }
        /// <summary>
        /// 标签列表
        /// </summary>
        public ObservableCollection<TagNode> TagItems { get => tagItems; set => Set(ref tagItems, value); }
        /// <summary>
        /// 是否收藏
        /// </summary>
        public bool IsCheckStar
        {
            get => isCheckStar;
            set
            {
                Set(ref isCheckStar, value);
                // This is recorded on every assignment, including ones made from code.
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo6);
            }
        }
        /// <summary>
        /// 收藏数量
        /// </summary>
        public int StarCount { get => starCount; set => SetStars(true, value); }
        /// <summary>
        /// 选中的资源分类
        /// </summary>
        public TreeNode SelClassify { get => selClassify; set => Set(ref selClassify, value); }
        /// <summary>
        /// 选中的分类名称
        /// </summary>
        public string SelClassifyName { get => selClassifyName; set => Set(ref selClassifyName, value); }
        /// <summary>
        /// 样式
        /// </summary>
        public CommonModel SelStyle
        {
            get => selStyle;
            set
            {
                Set(ref selStyle, value);
            }
        }
        /// <summary>
        /// 渲染器列表
        /// </summary>
        public ObservableCollection<CommonModel> RendererItems { get => rendererItems; set => Set(ref rendererItems, value); }
        /// <summary>
        /// 选中的渲染器
        /// </summary>
        public CommonModel SelRenderer
        {
            get => selRenderer;
            set
            {
                // The file list is reloaded on every assignment, even when the value is unchanged,
                // because the result of Set is not checked. It runs after the field is updated so
                // it lists the new renderer's files, and it is not awaited.
                Set(ref selRenderer, value);
                LoadFileItems();
                GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo11);
            }
        }
        /// <summary>
        /// 文件列表
        /// </summary>
        public ObservableCollection<FileDetailInfo> FileItems { get => fileItems; set => Set(ref fileItems, value); }
        /// <summary>
        /// 选中的文件
        /// </summary>
        public FileDetailInfo SelFileItem { get => selFileItem; set => Set(ref selFileItem, value); }
        /// <summary>
        /// 文件列表右键菜单
        /// </summary>
        public RightMenuViewModel RightMenuViewModel
        {
            get => rightMenuViewModel;
            set => Set(ref rightMenuViewModel, value);
        }
        /// <summary>
        /// 是否显示文件列表右键菜单
        /// </summary>
        public bool IsShowFileListRightMenu
        {
            get => isShowFileListRightMenu;
            set => Set(ref isShowFileListRightMenu, value);
        }
        /// <summary>
        /// 最大支持的版本
        /// </summary>
        public ObservableCollection<CommonModel> MaxVersionsModel { get => maxVersionsModel; set => Set(ref maxVersionsModel, value); }
        /// <summary>
        /// 执行文件
        /// </summary>
        public CommonModel ExecuteFileModel { get => executeFileModel; set => Set(ref executeFileModel, value); }
        /// <summary>
        /// 打开路径
        /// </summary>
        public CommonModel OpenResPathModel { get => openResPathModel; set => Set(ref openResPathModel, value); }
        /// <summary>
        /// 是否显示上一张图片的箭头按钮
        /// </summary>
        public bool IsShowPreviousPictureBtn { get => isShowPreviousPictureBtn; set => Set(ref isShowPreviousPictureBtn, value); }
        /// <summary>
        /// 是否显示下一张图片的箭头按钮
        /// </summary>
        public bool IsShowNextPictureBtn { get => isShowNextPictureBtn; set => Set(ref isShowNextPictureBtn, value); }
        /// <summary>
        /// 全景图
        /// </summary>
        public bool IsPanorama { get => isPanorama; set => Set(ref isPanorama, value); }
        /// <summary>
        /// 是否显示样式
        /// </summary>
        public bool IsShowStyle { get => _isShowStyle; set => Set(ref _isShowStyle, value); }
        /// <summary>
        /// 是否存在源文件
        /// </summary>
        public bool IsHaveSourceFile { get => _isHaveSourceFile; set => Set(ref _isHaveSourceFile, value); }
        /// <summary>
        /// 大图是否存在源文件
        /// </summary>
        public bool IsPictureHaveSourceFile { get => isPictureHaveSourceFile; set => Set(ref isPictureHaveSourceFile, value); }
        /// <summary>
        /// 是否显示上传到云端按钮
        /// </summary>
        public bool IsShowUploadCloudButton { get => isShowUploadCloudButton; set => Set(ref isShowUploadCloudButton, value); }
        /// <summary>
        /// 是否显示网盘下载按钮
        /// </summary>
        public bool IsShowCloudDownButton { get => isShowCloudDownButton; set => Set(ref isShowCloudDownButton, value); }
        /// <summary>
        /// 是否显示重新上传按钮
        /// </summary>
        public bool IsShowUploadCloudAgainButton { get => isShowUploadCloudAgainButton; set => Set(ref isShowUploadCloudAgainButton, value); }
        /// <summary>
        /// 收藏夹列表
        /// </summary>
        public ObservableCollection<CommonModel> StarItems { get => starItems; set => Set(ref starItems, value); }
        /// <summary>
        /// 当前选中的收藏夹
        /// </summary>
        public CommonModel SelStarItem { get => selStarItem; set => SetSelStarItem(value, true); }
        /// <summary>
        /// When isRefresh is false, the selection changes without sending a star update. A null
        /// selection never sends one. The public setter always passes true.
        /// </summary>
        public void SetSelStarItem(CommonModel value, bool isRefresh)
        {
            Set(ref selStarItem, value);
            if (!isRefresh || SelStarItem == null)
                return;
            // The selected item's Id is the star value (LoadDetail builds the items with ids 1 to 3).
            SetStars(true, SelStarItem.Id);
        }
        /// <summary>
        /// 收藏按钮的文本
        /// </summary>
        public string StarText { get => starText; set => Set(ref starText, value); }

        /// <summary>
        /// 常用按钮的文本
        /// </summary>
        public string OftenUseBtnText { get => _oftenUseBtnText; set => Set(ref _oftenUseBtnText, value); }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void LoadData()
        {
            // Every load fetches the info again instead of reusing the ThingInfo passed to the
            // constructor.
            RefreshData();
        }
        /// <summary>
        /// 刷新数据（从网盘拉取）
        /// </summary>
        /// <returns></returns>
        public async void RefreshData()
        {
            //更新界面：从网盘拉取资源信息并重建详情
            LoadDetail();
        }
        /// <summary>
        /// 打开右键菜单
        /// </summary>
        public void OpenRightMenu()
        {
            // This is recorded before the branch, so it counts whether the message or the menu
            // opens.
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture6);
            // A pending message that is not a failure message is shown instead of the menu. The
            // return keeps the menu closed in that case.
            if (ResInfo.IsShowMessage)
            {
                ShowSnackMsg(ResInfo.MessageContent ?? ResInfo.MessageTitle);
                return;
            }
            // RightMenuViewModel is not created in the constructor; it must be assigned before
            // this is called. LoadResources fills the menu from ResInfo and shows it.
            RightMenuViewModel.LoadResources();
        }
        /// <summary>
        /// 打开标签视图
        /// </summary>
        public async void OpenTagView()
        {
            // The tag dialog edits the tags of this resource and updates the panel.
            TagInfo();
        }
    }
}
