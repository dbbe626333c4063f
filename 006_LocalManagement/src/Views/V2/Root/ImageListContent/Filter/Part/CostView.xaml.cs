/*
 * Code-behind for a WPF user control that adds nothing beyond what its XAML declares.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// CostView.xaml 的交互逻辑
    /// </summary>
    public partial class CostView : UserControl
    {
        public CostView()
        {
            //加载Xaml
            InitializeComponent();
        }
    }
}
