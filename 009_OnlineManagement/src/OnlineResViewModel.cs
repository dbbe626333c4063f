/*
 * Backs an online resource browsing screen: the constructor takes a SearchResInfo, copies its
 * search text and data type, and builds an OnlineImagePanel plus a display manager that wraps it.
 * When the view loads, the screen fills the list of resource categories, selects the one matching
 * its data type, starts sizing the item tiles, and subscribes to the shared event aggregator.
 * Closing the screen unsubscribes and unloads the panel items. Choosing a category publishes a
 * search request to the aggregator rather than switching content here. Tile height flows through
 * ItemPanelHeight, which pushes the value to the panel and stores it in the shared online
 * settings.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Options.ViewModels;
using PelneZa.ViewModels;
using OnlineManagement;
using OnlineManagement.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace OnlineManagement
{
    [RalriLiaMetadata("OnlineManagement")]
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        #region 字段
        /// <summary>
        /// The data type this screen was opened for; it drives which category is selected and
        /// whether image search is offered.
        /// </summary>
        private DataType dataType;
        private TypeModel currentTypeModel;
        private ObservableCollection<TypeModel> typeItems;
        private ImagePanelViewModel imagePanelVm;
        private ImageShowMangagerViewModel imageShowManagerVm;

        /// <summary>
        /// Initial tile height in pixels; the constructor and InitSearchInfo replace it.
        /// </summary>
        private int itemPanelHeight = 200;
        private List<string> rendererList;
        private string defaultRender;

        private string renderInfo = "";
        /// <summary>
        /// Stays 0 until StrRenderInfo is first assigned and is 1 afterwards, so only later
        /// assignments run CheckCmd.
        /// </summary>
        private int renderInfoSet;

        private string fileInfoText = "";
        private string fallbackFileInfo = "";
        private Visibility renderVisibility;
        private List<string> costItems;
        private Visibility costVisibility;
        private string costInfoText = "";
        private string fallbackCost;
        private List<string> styleItems;
        private string styleInfoText = "";
        private string fallbackStyleInfo = "";
        private Visibility styleVisibility;
        private List<string> listStyle1Value;
        private string strLightStyleValue = "";
        private string defaultLightStyleValue;
        private List<string> listStyle2Value;
        private string strLight2StyleValue = "";
        private string defaultLight2StyleValue;
        private List<string> listStyle3Value;
        private string strLight3StyleValue = "";
        private string defaultLight3StyleValue;
        private Visibility lightStyleVisibility = Visibility.Collapsed;
        private string strSearchValue = "";
        private ObservableCollection<string> searchInfoValue;
        private string currentSearchInfoValue;
        private RelayCommand selectChangedCommand;
        private bool isOpen;
        private RelayCommand searchCmdValue;
        private string searchPicturePath;
        private BitmapImage searchBitmapImage;
        private RelayCommand imageSearchCmdValue;
        private RelayCommand imageSearchCmd2Value;
        private RelayCommand checkCmdValue;
        private RelayCommand testCmdValue;
        private Visibility imageSearchVisibility;
        private Visibility infoVisibility = Visibility.Collapsed;
        private object filterVmValue;
        private object classVmValue;
        private ModelClassViewModel modelClassVm;
        private ColorViewModel colorViewModel;
        private AppType appType;
        #endregion 字段

        #region 属性

        internal static OnlineResViewModel Current;

        public DataType dataTypeTag
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }
        #endregion 属性

        /// <summary>
        /// The ImagePanelVm assignment must come before any ItemPanelHeight assignment, because the
        /// ItemPanelHeight setter calls SetItemHeight on the panel.
        /// </summary>
        public OnlineResViewModel(SearchResInfo searchResInfo)
        {
            this.StrSearch = searchResInfo.strSearch;
            this.dataTypeTag = searchResInfo.datatype;
            // The render configuration is parsed before the panel is built, so OnlineImagePanel
            // receives a searchResInfo that already carries it.
            searchResInfo.renderConfigInfo = ParseRenderTag();
            TypeItems = new ObservableCollection<TypeModel>();

            ImagePanelVm = new OnlineImagePanel(searchResInfo);
            ImageShowMangagerVM = new ImageShowMangagerViewModel(ImagePanelVm);
            // A stored height of 0 means no saved value, so 200 is used; through the setter, that
            // 200 is also written back into the shared setting.
            if (CommonStaticProperty.Instance.OnlineSetting.ItemPanelHeight != 0)
            {
                ItemPanelHeight = CommonStaticProperty.Instance.OnlineSetting.ItemPanelHeight;
            }
            else
            {
                ItemPanelHeight = 200;
            }

            // Only the Model, HDRI and Texture types show the image search entry; every other type
            // hides it.
            if (dataTypeTag == DataType.Model || dataTypeTag == DataType.HDRI || dataTypeTag == DataType.Texture)
            {
                VisImageSearch = Visibility.Visible;
            }
            else
            {
                VisImageSearch = Visibility.Collapsed;
            }

            // When a picture path is given, the screen is already an image search, so the search
            // entry is hidden and the picture info area is shown instead, overriding the choice
            // above.
            if (searchResInfo.pictureSearchPath != null)
            {
                SearchPicturePath = searchResInfo.pictureSearchPath;
                VisImageSearch = Visibility.Collapsed;
                VisImageInfo = Visibility.Visible;
            }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Entries are added in this order, and the category list displays them in the same
            // order.
            TypeItems.AddRange(new TypeModel[]
            {
                new TypeModel(DataType.Model, "模型"),
                new TypeModel(DataType.HDRI, "HDRI environment"),
                new TypeModel(DataType.Image, "图片"),
                new TypeModel(DataType.Texture, "材质球"),
                new TypeModel(DataType.Light, "灯光"),
                new TypeModel(DataType.Template, "室内场景")
            });
            // Selects the entry whose type equals dataTypeTag; CurrentTypeModel stays null when no
            // entry matches.
            CurrentTypeModel = TypeItems.FirstOrDefault((TypeModel x) => x.Type == dataTypeTag);

            // Runs without being awaited, so the tile height may change after the view has
            // appeared.
            InitSearchInfo();

            // The subscription made here is removed only when the screen is deactivated with close
            // set to true.
            CoreUtil.EventAggregator.SubscribeOnPublishedThread(this);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // A deactivation without close keeps the subscription and the loaded items, so the
            // screen can be shown again unchanged.
            if (close)
            {
                CoreUtil.EventAggregator.Unsubscribe(this);
                ImagePanelVm.unloadItems();
            }
            return base.OnDeactivateAsync(close, cancellationToken);

        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            ShortcutKeyViewModel sc = IoC.Get<IOptionsService>().OptionsViewModel.ShortcutKeyViewModel;
            CoreUtil.Match(sender, e, sc.ShowSearch, delegate
            {
            });
            CoreUtil.Match(sender, e, sc.ShowSelect, delegate
            {
            });
            CoreUtil.Match(sender, e, sc.ExportSelect, delegate
            {
            });
            CoreUtil.Match(sender, e, sc.Search, delegate
            {
            });
            CoreUtil.Match(sender, e, sc.AddReferenceSelect, delegate
            {
            });
            CoreUtil.Match(sender, e, sc.CreateLinkSelect, delegate
            {
            });
        }

        public void MouseLeftButtonDown(TypeModel obj)
        {
            Debug.WriteLine(obj.Name);

            // The clicked category is sent out as a search request, and the main menu decides what
            // to display.
            this.LoadView(obj);

            // The selection returns to the entry matching this screen's own dataTypeTag, not the
            // clicked entry, so the highlighted category stays on the current data type.
            TypeModel currentTypeModel = TypeItems.FirstOrDefault((TypeModel x) => x.Type == dataTypeTag);

            if (currentTypeModel == null)
            {
                return;
            }

            this.CurrentTypeModel = currentTypeModel;
        }

        public void LoadView(TypeModel value)
        {
            Caliburn.Micro.IEventAggregator eventAggregator = CoreUtil.EventAggregator;

            string key = "#搜索";

            // Published on a background thread without awaiting; the clicked category's name
            // travels in SearchShowPanelStr with an empty path.
            eventAggregator.PublishOnBackgroundThreadAsync(new Result<MainShowMenuControlInfo>(key, new MainShowMenuControlInfo()
            {
                MenuType = HomeMenuType.Result,
                VisMenuSearchWithPath = "",
                SearchShowPanelStr = value.Name
            }));
        }

        public TypeModel CurrentTypeModel
        {
            get
            {
                return currentTypeModel;
            }
            set
            {
                Set(ref currentTypeModel, value, "CurrentTypeModel");
            }
        }

        public ObservableCollection<TypeModel> TypeItems
        {
            get
            {
                return typeItems;
            }
            set
            {
                Set(ref typeItems, value, "TypeItems");
            }
        }

        /// <summary>
        /// 主面板
        /// </summary>
        public ImagePanelViewModel ImagePanelVm
        {
            get
            {
                return imagePanelVm;
            }
            set
            {
                Set(ref imagePanelVm, value, "Panel");
            }
        }


        /// <summary>
        /// 显示管理
        /// </summary>
        public ImageShowMangagerViewModel ImageShowMangagerVM
        {
            get
            {
                return imageShowManagerVm;
            }
            set
            {
                Set(ref imageShowManagerVm, value, "ShowMgr");
            }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public int ItemPanelHeight
        {
            get
            {
                return itemPanelHeight;
            }
            set
            {
                // Every assignment resizes the panel tiles and saves the height to the shared
                // online settings, including the assignments made in the constructor and in
                // InitSearchInfo.
                Set(ref itemPanelHeight, value, "ItemPanelHeight");
                ImagePanelVm.SetItemHeight(ItemPanelHeight);
                CommonStaticProperty.Instance.OnlineSetting.ItemPanelHeight = ItemPanelHeight;
            }
        }

        public async void InitSearchInfo()
        {
            // The height is computed and assigned on a thread-pool task, so the setter and its
            // panel call run off the UI thread.
            await Task.Factory.StartNew(delegate
            {
                int height;
                // An IconLength of exactly 0 falls back to 200. A null IconLength fails this
                // comparison and takes the else branch.
                if (IoC.Get<IOptionsService>().CurrentThemeMessage.IconLength == 0)
                {
                    height = 200;
                }
                else
                {
                    double? iconLength = IoC.Get<IOptionsService>().CurrentThemeMessage.IconLength;
                    // A null IconLength becomes 0 here, and a fractional length is truncated, for
                    // example 96.7 gives a height of 96.
                    height = (int)iconLength.GetValueOrDefault();
                }
                // This overrides the height the constructor read from settings, so the theme icon
                // length wins once this task finishes.
                ItemPanelHeight = height;
            });
        }

        /// <summary>
        /// 渲染器列表
        /// </summary>
        public List<string> RendererList
        {
            get
            {
                return rendererList;
            }
            set
            {
                Set(ref rendererList, value, "RendererList");
            }
        }

        public string DefaultSelectRender
        {
            get
            {
                return defaultRender;
            }
            set
            {
                Set(ref defaultRender, value, "DefaultSelectRender");
            }
        }

        public string StrRenderInfo
        {
            get
            {
                return renderInfo;
            }
            set
            {
                // ApplyRenderInfo runs on every assignment, including the first.
                Set(ref renderInfo, value, "StrRenderInfo");
                ApplyRenderInfo();
                // The first assignment only arms the flag, so setting the initial value does not
                // trigger the check; each later change executes CheckCmd with a null parameter.
                if (renderInfoSet == 0)
                {
                    renderInfoSet = 1;
                }
                else
                {
                    CheckCmd.Execute(null);
                }
            }
        }
    }
}
