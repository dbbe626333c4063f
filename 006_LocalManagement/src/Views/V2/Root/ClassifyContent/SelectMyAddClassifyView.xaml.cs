/*
 * WPF user control code-behind; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ClassifyContent
{
    /// <summary>
    /// SelectMyAddClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectMyAddClassifyView : UserControl
    {
        public SelectMyAddClassifyView()
        {
            // Must run before any named element in the markup is used.
            InitializeComponent();
        }
    }
}
