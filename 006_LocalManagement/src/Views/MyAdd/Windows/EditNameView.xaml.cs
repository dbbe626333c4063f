/*
 * Code-behind for a user control that only loads its XAML layout and adds no logic of its own.
 */
using LocalManagement.ViewModels.MyAdd.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
    /// <summary>
    /// EditNameView.xaml 的交互逻辑
    /// </summary>
    public partial class EditNameView : UserControl
    {
        public EditNameView()
        {
            InitializeComponent();
        }
    }
}
