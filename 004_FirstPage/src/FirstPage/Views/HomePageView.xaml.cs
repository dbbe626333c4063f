using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// The home page's resource list (HomePageViewModel loads it when this view is loaded).
    /// </summary>
    public partial class HomePageView : UserControl
    {
        public HomePageView()
        {
            InitializeComponent();
        }
    }
}
