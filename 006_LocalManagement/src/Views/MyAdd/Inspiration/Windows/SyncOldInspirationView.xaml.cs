/*
 * Code-behind for a WPF user control; construction does nothing beyond loading the elements
 * declared in its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 同步旧版灵感
    /// </summary>
    public partial class SyncOldInspirationView : UserControl
    {
        public SyncOldInspirationView()
        {
            InitializeComponent();
        }
    }
}
