/*
 * Code-behind for a WPF user control whose content is defined only in the paired XAML file.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// RendererView.xaml 的交互逻辑
    /// </summary>
    public partial class RendererView : UserControl
    {
        public RendererView()
        {
            //加载Xaml
            InitializeComponent();
        }
    }
}
