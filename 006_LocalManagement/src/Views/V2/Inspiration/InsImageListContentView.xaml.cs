/*
 * WPF user control code-behind; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration
{
    /// <summary>
    /// InsImageListContentView.xaml 的交互逻辑
    /// </summary>
    public partial class InsImageListContentView : UserControl
    {
        public InsImageListContentView()
        {
            // Creates the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
