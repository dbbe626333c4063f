/*
 * Holds the state behind a right-click menu in the "my add" module, for the view to bind to. The
 * constructor takes and keeps the data type, the list view model and the detail view model. It
 * also creates five empty option collections. Every menu entry is a CommonModel property. Most
 * properties write through the inherited Set helper. ResInfos and ResInfo assign their fields
 * directly, and so does the private menuVisible pair. The menu entry models are not created here.
 * They stay null until something assigns them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我的添加模块 右键菜单页面
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Fixed at construction and exposed read-only through DataType, so one instance serves a
        /// single data type for its whole life.
        /// </summary>
        private readonly DataType dataType;
        /// <summary>
        /// The list view model is held so that menu handlers with access to this instance can reach
        /// the list it was opened from; it is never replaced after construction.
        /// </summary>
        private readonly MyAddListViewModel myAddListVm;
        private readonly DetailViewModel detailVm;

        private bool isLoading;
        private CommonModel rechargeMoneyModel;
        private CommonModel activeModel;

        /// <summary>
        /// Any of the three arguments may be null here, because nothing is checked. A null then
        /// comes straight back out of the matching read-only property.
        /// </summary>
        public RightMenuViewModel(DataType dataType, MyAddListViewModel vm, DetailViewModel detailVm)
        {
            this.dataType = dataType;
            myAddListVm = vm;
            this.detailVm = detailVm;
            // The five option collections start as empty instances, so a view bound to them sees
            // an empty list rather than null before anything is loaded. Their setters can still
            // swap in a new instance later through Set.
            MaxVersionItems = new ObservableCollection<CommonModel>();
            RendererFolderItems = new ObservableCollection<CommonModel>();
            RendererRarItems = new ObservableCollection<CommonModel>();
            CompressionItems = new ObservableCollection<CommonModel>();
            DecompressItems = new ObservableCollection<CommonModel>();
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get { return dataType; }
        }

        /// <summary>
        /// 我的添加列表vm
        /// </summary>
        public MyAddListViewModel MyAddListVm
        {
            get { return myAddListVm; }
        }

        /// <summary>
        /// 右侧详细VM，记录各类操作
        /// </summary>
        public DetailViewModel DetailVm
        {
            get { return detailVm; }
        }

        private List<ThingInfo> resInfos; //资源信息
        /// <summary>
        /// Unlike most properties here, this setter assigns the field directly without going
        /// through Set. Replacing the list does not take the path the other setters use.
        /// </summary>
        public List<ThingInfo> ResInfos
        {
            get { return resInfos; }
            set { resInfos = value; }
        }

        private ThingInfo resInfo;
        /// <summary>
        /// The single current resource, also assigned directly without Set. It is stored separately
        /// from ResInfos, and setting one does not change the other.
        /// </summary>
        public ThingInfo ResInfo //资源信息
        {
            get { return resInfo; }
            set { resInfo = value; }
        }

        private bool menuVisible;

        /// <summary>
        /// A private getter and setter pair around menuVisible with no Set call. This flag is
        /// independent of IsShowMenu, so changing one leaves the other as it was.
        /// </summary>
        private bool GetMenuVisible()
        {
            return menuVisible;
        }

        private void SetMenuVisible(bool value)
        {
            menuVisible = value;
        }

        private bool isShowMenu;
        /// <summary>
        /// This is the flag the view can bind to for showing the menu. Its writes go through Set,
        /// unlike menuVisible above.
        /// </summary>
        public bool IsShowMenu
        {
            get { return isShowMenu; }
            set { Set(ref isShowMenu, value); }
        }

        private ObservableCollection<CommonModel> maxVersionItems; //需要显示的最大版本号列表
        public ObservableCollection<CommonModel> MaxVersionItems
        {
            get { return maxVersionItems; }
            set { Set(ref maxVersionItems, value); }
        }

        private ObservableCollection<CommonModel> rendererFolderItems; //需要显示的渲染器列表
        public ObservableCollection<CommonModel> RendererFolderItems
        {
            get { return rendererFolderItems; }
            set { Set(ref rendererFolderItems, value); }
        }

        /// <summary>
        /// A separate collection from RendererFolderItems, even though both carry the same field
        /// comment. Filling or clearing one leaves the other untouched.
        /// </summary>
        private ObservableCollection<CommonModel> rendererRarItems; //需要显示的渲染器列表
        public ObservableCollection<CommonModel> RendererRarItems
        {
            get { return rendererRarItems; }
            set { Set(ref rendererRarItems, value); }
        }

        private ObservableCollection<CommonModel> compressionItems; //需要显示的压缩方法列表
        public ObservableCollection<CommonModel> CompressionItems
        {
            get { return compressionItems; }
            set { Set(ref compressionItems, value); }
        }

        /// <summary>
        /// Kept apart from CompressionItems, so the two option lists can hold different entries at
        /// the same time.
        /// </summary>
        private ObservableCollection<CommonModel> decompressItems; //需要显示的解压方法列表
        public ObservableCollection<CommonModel> DecompressItems
        {
            get { return decompressItems; }
            set { Set(ref decompressItems, value); }
        }

        private CommonModel refreshModel;
        /// <summary>
        /// This and the CommonModel properties below have no initial value. A binding reads null
        /// until the property is assigned, and a replacement goes through Set.
        /// </summary>
        public CommonModel RefreshModel //刷新
        {
            get { return refreshModel; }
            set { Set(ref refreshModel, value); }
        }

        private CommonModel lookBigPictureModel;

        public CommonModel LookBigPictureModel //看大图
        {
            get { return lookBigPictureModel; }
            set { Set(ref lookBigPictureModel, value); }
        }

        private CommonModel copyIdModel;
        public CommonModel CopyIdModel //复制ID
        {
            get { return copyIdModel; }
            set { Set(ref copyIdModel, value); }
        }

        private CommonModel collectMgntModel;
        public CommonModel CollectMgntModel //收藏管理
        {
            get { return collectMgntModel; }
            set { Set(ref collectMgntModel, value); }
        }

        private CommonModel modifyModel;
        public CommonModel ModifyModel //编辑
        {
            get { return modifyModel; }
            set { Set(ref modifyModel, value); }
        }

        private CommonModel lookNasCacheSourceFileModel;
        public CommonModel LookNasCacheSourceFileModel // 查看Nas缓存文件
        {
            get { return lookNasCacheSourceFileModel; }
            set { Set(ref lookNasCacheSourceFileModel, value); }
        }

        private CommonModel lookSourceFileModel;
        /// <summary>
        /// It has no field comment, but it is stored separately from LookNasCacheSourceFileModel
        /// above. The two entries can be assigned and hidden independently.
        /// </summary>
        public CommonModel LookSourceFileModel
        {
            get { return lookSourceFileModel; }
            set { Set(ref lookSourceFileModel, value); }
        }

        private CommonModel convertMyAddModel;
        public CommonModel ConvertMyAddModel //转存我的添加
        {
            get { return convertMyAddModel; }
            set { Set(ref convertMyAddModel, value); }
        }

        private CommonModel exportModel;
        public CommonModel ExportModel //导出
        {
            get { return exportModel; }
            set { Set(ref exportModel, value); }
        }

        private CommonModel compositePanoramaModel;
        public CommonModel CompositePanoramaModel //合成全景
        {
            get { return compositePanoramaModel; }
            set { Set(ref compositePanoramaModel, value); }
        }

        private CommonModel editPanoramaModel;
        public CommonModel EditPanoramaModel //编辑全景
        {
            get { return editPanoramaModel; }
            set { Set(ref editPanoramaModel, value); }
        }

        private CommonModel uploadToCloudModel;
        public CommonModel UploadToCloudModel //上传至云端
        {
            get { return uploadToCloudModel; }
            set { Set(ref uploadToCloudModel, value); }
        }

        private CommonModel deleteCloudModel;
        public CommonModel DeleteCloudModel //删除云端
        {
            get { return deleteCloudModel; }
            set { Set(ref deleteCloudModel, value); }
        }

        private CommonModel moveToRecycleModel;
        /// <summary>
        /// MoveToRecycleModel and DeleteSourceFileModel are two distinct entries with separate
        /// fields. Assigning one does not configure the other.
        /// </summary>
        public CommonModel MoveToRecycleModel //移动至回收站
        {
            get { return moveToRecycleModel; }
            set { Set(ref moveToRecycleModel, value); }
        }

        private CommonModel deleteSourceFileModel;
        public CommonModel DeleteSourceFileModel //删除磁盘文件
        {
            get { return deleteSourceFileModel; }
            set { Set(ref deleteSourceFileModel, value); }
        }


        private int stars2; //评分，5颗星
        /// <summary>
        /// The public name Stars is backed by the field stars2. Code inside the class that writes
        /// stars2 directly skips the Set call that the property setter makes.
        /// </summary>
        public int Stars
        {
            get { return stars2; }
            set { Set(ref stars2, value); }
        }

        private bool isShowOnlineFuncBtn; //显示前台联机功能按钮
        /// <summary>
        /// A plain boolean that goes through Set like the other flags. Nothing in this class
        /// changes it, so it keeps its default of false until assigned.
        /// </summary>
        public bool IsShowOnlineFuncBtn
        {
            get { return isShowOnlineFuncBtn; }
            set { Set(ref isShowOnlineFuncBtn, value); }
        }

        private bool isShowMultipleMenu;
        /// <summary>
        /// This flag is grouped with the entries below, which all carry the Many suffix. The class
        /// itself does not tie the flag to those entries, so each one still has to be assigned on
        /// its own.
        /// </summary>
        public bool IsShowMultipleMenu //是否显示统一右键菜单
        {
            get { return isShowMultipleMenu; }
            set { Set(ref isShowMultipleMenu, value); }
        }

        private CommonModel downLoadManyModel;
        public CommonModel DownLoadManyModel //下载
        {
            get { return downLoadManyModel; }
            set { Set(ref downLoadManyModel, value); }
        }

        private CommonModel loveManyModel;
        public CommonModel LoveManyModel //喜爱图片
        {
            get { return loveManyModel; }
            set { Set(ref loveManyModel, value); }
        }

        private CommonModel compareManyModel;
        public CommonModel CompareManyModel //对比
        {
            get { return compareManyModel; }
            set { Set(ref compareManyModel, value); }
        }

        private CommonModel collectManyModel;
        public CommonModel CollectManyModel //添加收藏
        {
            get { return collectManyModel; }
            set { Set(ref collectManyModel, value); }
        }

        private CommonModel editTagsManyModel;
        public CommonModel EditTagsManyModel //编辑标签
        {
            get { return editTagsManyModel; }
            set { Set(ref editTagsManyModel, value); }
        }

        private CommonModel editStyleManyModel;
        public CommonModel EditStyleManyModel //编辑样式
        {
            get { return editStyleManyModel; }
            set { Set(ref editStyleManyModel, value); }
        }

        private CommonModel editNameManyModel;
        public CommonModel EditNameManyModel //编辑文件夹名
        {
            get { return editNameManyModel; }
            set { Set(ref editNameManyModel, value); }
        }

        private CommonModel editClassifyManyModel;
        public CommonModel EditClassifyManyModel //编辑分类
        {
            get { return editClassifyManyModel; }
            set { Set(ref editClassifyManyModel, value); }
        }

        private CommonModel uploadToCloudManyModel;
        /// <summary>
        /// This parallels UploadToCloudModel but is a separate field. Setting the single-item entry
        /// leaves this one null, and the same holds for ExportManyModel and ExportModel.
        /// </summary>
        public CommonModel UploadToCloudManyModel //上传至云端
        {
            get { return uploadToCloudManyModel; }
            set { Set(ref uploadToCloudManyModel, value); }
        }

        private CommonModel exportManyModel;
        public CommonModel ExportManyModel //导出
        {
            get { return exportManyModel; }
            set { Set(ref exportManyModel, value); }
        }

        private CommonModel compressManyModel;
        /// <summary>
        /// CompressManyModel and DecompressManyModel are single entries. The option lists they may
        /// go with, CompressionItems and DecompressItems, are kept separately in the collections
        /// created by the constructor.
        /// </summary>
        public CommonModel CompressManyModel //压缩
        {
            get { return compressManyModel; }
            set { Set(ref compressManyModel, value); }
        }

        private CommonModel decompressManyModel;
        public CommonModel DecompressManyModel //解压
        {
            get { return decompressManyModel; }
            set { Set(ref decompressManyModel, value); }
        }

        private CommonModel cleanFolderManyModel;
        public CommonModel CleanFolderManyModel //清理文件夹
        {
            get { return cleanFolderManyModel; }
            set { Set(ref cleanFolderManyModel, value); }
        }

        private CommonModel deleteResManyModel;
        /// <summary>
        /// This is a separate entry from the single-item delete models above. A view can show it in
        /// the Many group without affecting MoveToRecycleModel or DeleteSourceFileModel.
        /// </summary>
        public CommonModel DeleteResManyModel //删除
        {
            get { return deleteResManyModel; }
            set { Set(ref deleteResManyModel, value); }
        }

        private CommonModel mergeResManyModel;
        /// <summary>
        /// This is the last Many entry, and like the rest it stays null until assigned. Its setter
        /// also goes through Set, so it follows the same rules as every other menu model in the
        /// class.
        /// </summary>
        public CommonModel MergeResManyModel //合并
        {
            get { return mergeResManyModel; }
            set { Set(ref mergeResManyModel, value); }
        }
    }
}
