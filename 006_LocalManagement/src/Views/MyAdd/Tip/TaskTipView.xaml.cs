/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using MImageWaterfallView;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Tip
{
    /// <summary>
    /// TaskTipView.xaml 的交互逻辑
    /// </summary>
    public partial class TaskTipView : UserControl
    {
        public TaskTipView()
        {
            // Must run before any named element is used.
            InitializeComponent();
        }
    }
}
