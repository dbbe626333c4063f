/*
 * WPF user control code-behind; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ClassifyContent
{
    /// <summary>
    /// MyDownClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class MyDownClassifyView : UserControl
    {
        public MyDownClassifyView()
        {
            // Creates the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
