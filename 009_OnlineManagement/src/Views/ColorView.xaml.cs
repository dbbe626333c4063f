using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement.Views
{
    /// <summary>
    /// Interaction logic for ColorView.xaml
    /// </summary>
    public partial class ColorView : UserControl
    {
        /// <summary>
        /// Only initializes the XAML, which holds a CommonPopup named popup.
        /// </summary>
        public ColorView()
        {
            InitializeComponent();
        }
    }
}
