/*
 * WPF user control code-behind with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.Home
{
    /// <summary>
    /// SortDataTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class SortDataTypeView : UserControl
    {
        public SortDataTypeView()
        {
            // Builds the markup-defined element tree, which must happen before those elements are
            // used.
            InitializeComponent();
        }
    }
}
