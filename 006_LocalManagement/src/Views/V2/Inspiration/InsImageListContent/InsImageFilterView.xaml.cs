/*
 * Code-behind for a WPF user control; its constructor only builds the visual tree declared in the
 * paired XAML markup.
 */
using LocalManagement.Controls;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.InsImageListContent
{
    /// <summary>
    /// InsImageFilterView.xaml 的交互逻辑
    /// </summary>
    public partial class InsImageFilterView : UserControl
    {
        public InsImageFilterView()
        {
            InitializeComponent();
        }
    }
}
