/*
 * WPF user control code-behind; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration
{
    /// <summary>
    /// InsDynamicContentView.xaml 的交互逻辑
    /// </summary>
    public partial class InsDynamicContentView : UserControl
    {
        public InsDynamicContentView()
        {
            // Must run before any named element in the markup is used.
            InitializeComponent();
        }
    }
}
