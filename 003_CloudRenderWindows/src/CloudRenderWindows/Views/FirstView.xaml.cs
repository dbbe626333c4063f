/*
 * Code-behind for a user control that loads its XAML and exposes its most recently constructed
 * instance statically.
 */
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// FirstView.xaml 的交互逻辑
    /// </summary>
    public partial class FirstView : UserControl
    {
        public static FirstView ViewInstance;
        public FirstView()
        {
            InitializeComponent();
            ViewInstance = this;
        }
    }
}
