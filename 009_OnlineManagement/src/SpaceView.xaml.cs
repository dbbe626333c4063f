using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// Interaction logic for SpaceView.xaml
    /// </summary>
    public partial class SpaceView : UserControl
    {
        public SpaceView()
        {
            InitializeComponent();
        }
    }
}
