/*
 * Code-behind for the collection right-click menu; construction only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.RightMenu
{
    /// <summary>
    /// 【 收藏 】右键菜单
    /// </summary>
    public partial class CollectRightMenuView : UserControl
    {
        public CollectRightMenuView()
        {
            InitializeComponent();
        }
    }
}
