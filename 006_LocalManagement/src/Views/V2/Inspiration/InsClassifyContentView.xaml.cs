/*
 * WPF user control code-behind whose only logic is loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration
{
    /// <summary>
    /// InsClassifyContentView.xaml 的交互逻辑
    /// </summary>
    public partial class InsClassifyContentView : UserControl
    {
        public InsClassifyContentView()
        {
            // Creates the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
