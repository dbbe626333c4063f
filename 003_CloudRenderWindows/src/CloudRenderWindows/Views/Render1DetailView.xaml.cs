/*
 * Code-behind for a user control that loads its XAML and records its most recently constructed
 * instance in a private static field.
 */
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// Render1DetailView.xaml 的交互逻辑
    /// </summary>
    public partial class Render1DetailView : UserControl
    {
        private static Render1DetailView viewInstance;
        public Render1DetailView()
        {
            InitializeComponent();
            viewInstance = this;
        }
    }
}
