/*
 * Code-behind for a WPF user control whose whole layout comes from its XAML file.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// StarView.xaml 的交互逻辑
    /// </summary>
    public partial class StarView : UserControl
    {
        public StarView()
        {
            //加载Xaml
            InitializeComponent();
        }
    }
}
