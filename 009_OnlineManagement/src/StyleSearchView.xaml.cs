using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// Interaction logic for StyleSearchView.xaml
    /// </summary>
    public partial class StyleSearchView : UserControl
    {
        public StyleSearchView()
        {
            // Loads the markup; the popup field stays null until this runs.
            InitializeComponent();
        }
    }
}
