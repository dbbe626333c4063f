/*
 * Code-behind for the root view; construction only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LocalManagement.Views.V2
{
    /// <summary>
    /// 【 根视图 】XAML
    /// </summary>
    public partial class RootView : UserControl
    {
        public RootView()
        {
            InitializeComponent();
        }
    }
}
