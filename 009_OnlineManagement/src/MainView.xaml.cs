using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of the module's root, MainViewModel.
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
