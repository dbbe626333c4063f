using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// CompositeView.xaml 的交互逻辑
    /// </summary>
    public partial class CompositeView : UserControl
    {
        /// <summary>
        /// Controls named by x:Name are bound by convention to same-named members of the view
        /// model.
        /// </summary>
        public CompositeView()
        {
            InitializeComponent();
        }
    }
}
