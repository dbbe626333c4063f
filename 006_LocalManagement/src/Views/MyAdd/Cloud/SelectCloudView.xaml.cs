/*
 * Code-behind for a WPF user control whose constructor only builds its XAML-declared elements.
 */
using System.Windows.Controls;
using Caliburn.Micro;

namespace LocalManagement.Views.MyAdd.Cloud
{
    public partial class SelectCloudView : UserControl
    {
        public SelectCloudView()
        {
            InitializeComponent();
        }
    }
}
