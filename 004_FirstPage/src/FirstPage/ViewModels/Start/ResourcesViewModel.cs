/*
 * Holds a resources screen's content index and item panel height, passing each height change to a
 * wrapped home page view model and the shared app settings, and restoring the stored height at
 * construction.
 */
namespace FirstPage.ViewModels.Start
{
    /// <summary>
    /// 资源界面
    /// </summary>
    public class ResourcesViewModel : Caliburn.Micro.Screen
    {
        #region 属性定义
        public int ContentIndex
        {
            get { return _contentIndex; }
            set
            {
                Set(ref _contentIndex, value);
            }
        }
        private int _contentIndex = 0;

        public int ItemPanelHeight
        {
            get { return _itemPanelHeight; }
            set
            {
                // Set runs first, so the lines below read the new value.
                Set(ref _itemPanelHeight, value);
                HomePageVM.ItemPanelHeight = ItemPanelHeight;
                PelneZa.CommonStaticProperty.Instance.MyAppSettings.ItemPanelHug = ItemPanelHeight;
            }
        }
        private int _itemPanelHeight = 200;


        public HomePageViewModel HomePageVM
        {
            get { return homePageVM; }
            set
            {
                Set(ref homePageVM, value);
            }
        }
        private HomePageViewModel homePageVM;
        #endregion


        #region 构造方法
        public ResourcesViewModel()
        {

            // HomePageVM must exist before ItemPanelHeight is assigned, because that setter writes
            // through HomePageVM.
            HomePageVM = new HomePageViewModel(new PelneZa.Models.SearchResInfo(PelneZa.DataType.Bangumi, 0, "", null), false);
            // A stored 0 counts as unset and gives 200, while a stored 320 stays 320; either way
            // the setter writes it back to the settings.
            ItemPanelHeight = PelneZa.CommonStaticProperty.Instance.MyAppSettings.ItemPanelHug == 0 ?
                200 :
                PelneZa.CommonStaticProperty.Instance.MyAppSettings.ItemPanelHug;
        }
        #endregion

        /// <summary>
        /// The home page hands itself on as this part's parent.
        /// </summary>
        public void Handle(MainViewModel main)
        {
            // Each call replaces any earlier parent.
            Parent = main;
        }

    }
}
