/*
 * Holds the state a detail screen binds to for one ThingInfo record: its images, tags, star
 * rating, remark, classification, style, renderers and files, plus flags that decide which buttons
 * and panels show. The constructor stores the record and creates empty lists, and LoadData then
 * calls RefreshData. Most properties just store a value through Set, but three setters start
 * further work: choosing an image calls MouseEnterImage, writing StarCount goes through SetStars,
 * and choosing a renderer calls Init. The public Open methods are entry points for the view that
 * hand off to UpdateResTags, SetStyle, ShowChangeRes or the right-click menu model.
 */
using PelneZa;
using PelneZa.Utils;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using LocalManagement.Models;
using LocalManagement.Views.MyAdd;
using System.Threading.Tasks;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using Newtonsoft.Json.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 详情界面vm
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        #region  对象实例化

        /// <summary>
        /// 初始化
        /// </summary>
        public DetailViewModel(ThingInfo resInfo)
        {
            // The record is stored as passed, with no null check, so later readers of ResInfo get
            // whatever the caller supplied.
            this.ResInfo = resInfo;
            // Each list starts as an empty collection rather than null, so bindings and later code
            // can add items without checking first; assigning through a setter later swaps in a
            // different collection instance.
            this.ImageItems = new ObservableCollection<LocalResImg>();
            this.TagItems = new ObservableCollection<TagNode>();
            this.RendererItems = new ObservableCollection<CommonModel>();
            this.FileItems = new ObservableCollection<FileDetailInfo>();
            this.MaxVersionsModel = new ObservableCollection<CommonModel>();
        }

        #endregion



        #region 属性

        /// <summary>
        /// 资源信息（在点击列表时对这个字段进行赋值）
        /// </summary>
        private ThingInfo thingInfo;

        /// <summary>
        /// Unlike most public properties here, this setter writes the field directly instead of
        /// going through Set.
        /// </summary>
        public ThingInfo ResInfo
        {
            get { return thingInfo; }
            set { thingInfo = value; }
        }

        /// <summary>
        /// 通过接口http拉取的资源详情
        /// </summary>
        private PullResApiInfo resApiInfo;

        /// <summary>
        /// This property is private and also bypasses Set, so a view cannot bind to it; it carries
        /// the pulled details for this class's own methods.
        /// </summary>
        private PullResApiInfo ResApiInfo
        {
            get { return resApiInfo; }
            set { resApiInfo = value; }
        }

        /// <summary>
        /// 图片列表
        /// </summary>
        private ObservableCollection<LocalResImg> imageItems;

        public ObservableCollection<LocalResImg> ImageItems
        {
            get { return imageItems; }
            set
            {
                Set(ref imageItems, value);
            }
        }

        /// <summary>
        /// 选中的图片
        /// </summary>
        private LocalResImg selImageItem;

        public LocalResImg SelImageItem
        {
            get { return selImageItem; }
            set
            {
                // The field is updated before MouseEnterImage runs, so that call already sees the
                // new selection; reversing the two lines would make it act on the previous image.
                Set(ref selImageItem, value);

                //设置悬停图片的星星与新的选中图片的星星相同
                MouseEnterImage();
            }
        }

        /// <summary>
        /// 资源名称
        /// </summary>
        private string resName;

        public string ResName
        {
            get { return resName; }
            set
            {
                Set(ref resName, value);
            }
        }

        /// <summary>
        /// 资源标签
        /// </summary>
        private ObservableCollection<TagNode> tagItems;

        public ObservableCollection<TagNode> TagItems
        {
            get { return tagItems; }
            set
            {
                Set(ref tagItems, value);
            }
        }

        /// <summary>
        ///星级
        /// </summary>
        private int starCount = 0;

        /// <summary>
        /// Reads return the backing field, which is 0 until something changes it.
        /// </summary>
        public int StarCount
        {
            get { return starCount; }
            set
            {
                // The setter never writes starCount itself: the value goes to SetStars with true
                // as the first argument, so whether and how the stored rating changes depends
                // entirely on SetStars.
                SetStars(true, value);
            }
        }

        /// <summary>
        /// 资源描述
        /// </summary>
        private string resRemark;

        public string ResRemark
        {
            get { return resRemark; }
            set
            {
                Set(ref resRemark, value);
            }
        }

        /// <summary>
        /// 分类
        /// </summary>
        private TreeNode selClassify;

        /// <summary>
        /// The classification is held twice, as a TreeNode here and as a plain name in
        /// SelClassifyName; the two setters are independent, so setting one leaves the other as it
        /// was.
        /// </summary>
        public TreeNode SelClassify
        {
            get { return selClassify; }
            set
            {
                Set(ref selClassify, value);
            }
        }

        /// <summary>
        /// 分类
        /// </summary>
        private string selClassifyName;

        public string SelClassifyName
        {
            get { return selClassifyName; }
            set
            {
                Set(ref selClassifyName, value);
            }
        }

        /// <summary>
        /// 风格
        /// </summary>
        private CommonModel selStyle;

        public CommonModel SelStyle
        {
            get { return selStyle; }
            set
            {
                Set(ref selStyle, value);
            }
        }

        /// <summary>
        /// 渲染器列表
        /// </summary>
        private ObservableCollection<CommonModel> rendererItems;

        public ObservableCollection<CommonModel> RendererItems
        {
            get { return rendererItems; }
            set
            {
                Set(ref rendererItems, value);
            }
        }

        /// <summary>
        /// 选中的渲染器
        /// </summary>
        private CommonModel selRenderer;

        public CommonModel SelRenderer
        {
            get { return selRenderer; }
            set
            {
                // Set runs before Init, so Init works from the newly chosen renderer rather than
                // the previous one.
                Set(ref selRenderer, value);

                // Every assignment reloads the file list for the selected renderer.
                Init();
            }
        }

        /// <summary>
        /// 文件列表数据源
        /// </summary>
        private ObservableCollection<FileDetailInfo> fileItems;

        public ObservableCollection<FileDetailInfo> FileItems
        {
            get { return fileItems; }
            set
            {
                Set(ref fileItems, value);
            }
        }

        /// <summary>
        /// 选中文件列表数据源
        /// </summary>
        private FileDetailInfo selFileItem;

        public FileDetailInfo SelFileItem
        {
            get { return selFileItem; }
            set
            {
                Set(ref selFileItem, value);
            }
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        private RightMenuViewModel rightMenuViewModel;

        public RightMenuViewModel RightMenuViewModel
        {
            get { return rightMenuViewModel; }
            set { Set(ref rightMenuViewModel, value); }
        }

        /// <summary>
        /// 是否显示文件右键菜单
        /// </summary>
        private bool isShowFileListRightMenu = false;

        /// <summary>
        /// Starts false, so the file list's right-click menu stays hidden until something sets this
        /// flag.
        /// </summary>
        public bool IsShowFileListRightMenu
        {
            get { return isShowFileListRightMenu; }
            set
            {
                Set(ref isShowFileListRightMenu, value);
            }
        }

        /// <summary>
        /// 最大版本见的模型
        /// </summary>
        private ObservableCollection<CommonModel> maxVersionsModel;

        public ObservableCollection<CommonModel> MaxVersionsModel
        {
            get { return maxVersionsModel; }
            set
            {
                Set(ref maxVersionsModel, value);
            }
        }

        /// <summary>
        /// 运行文件模型
        /// </summary>
        private CommonModel executeFileModel;

        /// <summary>
        /// ExecuteFileModel and OpenResPathModel are single CommonModel slots that stay null until
        /// assigned, unlike the list properties, which start as empty collections.
        /// </summary>
        public CommonModel ExecuteFileModel
        {
            get { return executeFileModel; }
            set
            {
                Set(ref executeFileModel, value);
            }
        }

        /// <summary>
        /// 打开路径模型
        /// </summary>
        private CommonModel openResPathModel;

        public CommonModel OpenResPathModel
        {
            get { return openResPathModel; }
            set
            {
                Set(ref openResPathModel, value);
            }
        }

        /// <summary>
        /// 是否显示上一张图按钮
        /// </summary>
        private bool isShowPreviousPictureBtn;

        /// <summary>
        /// The previous and next buttons use separate flags that start false; nothing in these
        /// setters ties them to ImageItems or SelImageItem, so code that changes the selection has
        /// to update them as well.
        /// </summary>
        public bool IsShowPreviousPictureBtn
        {
            get { return isShowPreviousPictureBtn; }
            set
            {
                Set(ref isShowPreviousPictureBtn, value);
            }
        }

        /// <summary>
        /// 是否显示下一张图
        /// </summary>
        private bool isShowNextPictureBtn;

        public bool IsShowNextPictureBtn
        {
            get { return isShowNextPictureBtn; }
            set
            {
                Set(ref isShowNextPictureBtn, value);
            }
        }

        /// <summary>
        /// 是否为全景图
        /// </summary>
        private bool isPanorama = false;

        /// <summary>
        /// Starts false until set explicitly.
        /// </summary>
        public bool IsPanorama
        {
            get { return isPanorama; }
            set
            {
                Set(ref isPanorama, value);
            }
        }

        /// <summary>
        /// 是否显示风格面板
        /// </summary>
        private bool isShowStyle;

        public bool IsShowStyle
        {
            get { return isShowStyle; }
            set
            {
                Set(ref isShowStyle, value);
            }
        }

        /// <summary>
        /// 是否显示原文件按钮
        /// </summary>
        private bool isHaveSourceFile = false;

        /// <summary>
        /// Both source-file flags start false and are set independently of each other.
        /// </summary>
        public bool IsHaveSourceFile
        {
            get { return isHaveSourceFile; }
            set
            {
                Set(ref isHaveSourceFile, value);
            }
        }

        /// <summary>
        /// 轮播是否有原文件
        /// </summary>
        private bool isPictureHaveSourceFile = false;

        public bool IsPictureHaveSourceFile
        {
            get { return isPictureHaveSourceFile; }
            set
            {
                Set(ref isPictureHaveSourceFile, value);
            }
        }
        #endregion

        #region 功能

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            // LoadData adds nothing of its own; each call runs RefreshData, so any work needed on
            // load belongs there.
            RefreshData();
        }

        #endregion

        #region 交互功能

        /// <summary>
        /// 打开资源右键菜单
        /// </summary>
        public void OpenRightMenu()
        {
            // Uses whatever menu model is assigned at the time of the call; there is none until
            // RefreshData has filled the page (no user signed in or no record: nothing opens).
            this.RightMenuViewModel?.UpdateMenuThingList();
        }

        /// <summary>
        /// 打开标签
        /// </summary>
        public void OpenTagView()
        {
            // The method only calls UpdateResTags, so changes to how tags are handled go there.
            UpdateResTags();
        }

        /// <summary>
        /// 打开风格视图
        /// </summary>
        public void OpenStyleView()
        {
            // Only calls SetStyle; the style handling lives in that method.
            SetStyle();
        }

        /// <summary>
        /// 打开分类视图
        /// </summary>
        public void OpenClassifyView()
        {
            // The classification entry point calls ShowChangeRes and does nothing else.
            ShowChangeRes();
        }
        #endregion
    }
}
