/*
 * Holds window settings that are written to and read from XML under the root element Window.
 * XmlSerializer builds the object through the parameterless constructor and then assigns only the
 * elements present in the file, so whatever the constructor sets acts as a default. The menu list
 * lives in an observable collection that is hidden from XML. An array property carries that list
 * through serialization. Both properties read and write one backing field.
 */
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace PelneZa.Models
{
    [XmlRoot("Window")]
    public class WinConfigInfo : NotifyBase
    {
        /// <summary>
        /// Shared by CommonMenus and CommonMenusItems, so setting either one replaces what the
        /// other returns.
        /// </summary>
        private ObservableCollection<HomeMenuInfo> _commonMenus;
        private ObservableCollection<ComparData> _comparDatas;
        /// <summary>
        /// A public field, not a property; XmlSerializer still writes it. The constructor creates it
        /// with its defaults.
        /// </summary>
        [XmlElement]
        public ImagePanelElementSetting ImagePanelEleSetting;
        private SaveRenderInfo _RenderInfo;
        private bool _IsForbidAddSystemRightMenu;

        private bool _IsAutoOpenAddResView;
        private int _ImageItemHeight;
        private OpenTinWinInfo _OpenTinWinInfo;
        private bool _EnterpriseWelcome;

        /// <summary>
        /// 视频的左侧菜单
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<HomeMenuInfo> CommonMenus { get => _commonMenus; set => _commonMenus = value; }
        /// <summary>
        /// Stores CommonMenus under the same element name; a loaded list replaces the default one.
        /// </summary>
        [XmlArray("CommonMenus")]
        public HomeMenuInfo[] CommonMenusItems
        {
            // Returns a new array on each read, so replacing items in it leaves the collection
            // unchanged; a null collection gives null.
            get => _commonMenus?.ToArray();
            // Wraps the loaded items in a new collection rather than adding to the old one, so the
            // five defaults are dropped, not merged.
            set => _commonMenus = value == null ? null : new ObservableCollection<HomeMenuInfo>(value);
        }
        /// <summary>
        /// 毛片里对应的各个parget对应的实际尺寸
        /// </summary>
        [XmlArray]
        public ObservableCollection<ComparData> ComparDatas { get => _comparDatas; set => _comparDatas = value; }
        /// <summary>
        /// 上次截图的设置信息
        /// </summary>
        [XmlElement]
        public SaveRenderInfo RenderInfo { get => _RenderInfo; set => _RenderInfo = value; }
        [XmlElement]
        public bool IsForbidAddSystemRightMenu { get => _IsForbidAddSystemRightMenu; set => _IsForbidAddSystemRightMenu = value; }

        /// <summary>
        /// 自动打开新建素材窗口
        /// </summary>
        [XmlElement]
        public bool IsAutoOpenAddResView { get => _IsAutoOpenAddResView; set => _IsAutoOpenAddResView = value; }

        /// <summary>
        /// The constructor does not set this, so it is 0 when the file has no ImageItemHeight
        /// element.
        /// </summary>
        [XmlElement]
        public int ImageItemHeight { get => _ImageItemHeight; set => _ImageItemHeight = value; }

        [XmlElement]
        public OpenTinWinInfo OpenTinWinInfo { get => _OpenTinWinInfo; set => _OpenTinWinInfo = value; }

        /// <summary>
        /// 启用企业欢迎
        /// </summary>
        [XmlElement]
        public bool EnterpriseWelcome { get => _EnterpriseWelcome; set => _EnterpriseWelcome = value; }

        /// <summary>
        /// 下载时显示下载提示
        /// </summary>
        [XmlElement]
        public bool IsShowDownloadTip { get; set; } = true;


        /// <summary>
        /// Values set here survive a load only for elements missing from the XML.
        /// </summary>
        public WinConfigInfo()
        {


            
            // None of the default entries sets Icon, which is XmlIgnore and so also stays null
            // after a load.
            this.CommonMenus = new ObservableCollection<HomeMenuInfo>()
            {
                new HomeMenuInfo(){
                    Id = HomeMenuType.VideoView,
                    Title="视频中心",
                    IconKey="TVIcon"
                },
                new HomeMenuInfo(){
                    Id = HomeMenuType.ModelView,
                    Title="模型库",
                    IconKey="ThreeDModelIcon"
                },
                new HomeMenuInfo(){
                    Id = HomeMenuType.ComparView,
                    Title="毛片查看",
                    IconKey="CotourIcon"
                },
                new HomeMenuInfo(){
                    Id = HomeMenuType.MattingView,
                    Title="图像分割",
                    IconKey="MattingIcon"
                },
                new HomeMenuInfo(){
                    Id = HomeMenuType.VMaterialsView,
                    Title="素材管理",
                    IconKey="materialIcon"
                }
            };
            // Starts empty so ComparDatas is not null when the file has no ComparDatas element.
            this.ComparDatas = new ObservableCollection<ComparData>();
            // RenderInfo and ImagePanelEleSetting get a default instance for the same reason;
            // OpenTinWinInfo gets none.
            this.RenderInfo = new SaveRenderInfo();
            this.ImagePanelEleSetting = new ImagePanelElementSetting();
        }
    }
}
