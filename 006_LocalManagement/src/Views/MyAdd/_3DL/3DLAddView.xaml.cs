/*
 * Code-behind for ThreeDLAddView; it only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd._3DL
{
    /// <summary>
    /// ThreeDLAddView.xaml 的交互逻辑
    /// </summary>
    public partial class ThreeDLAddView : UserControl
    {
        public ThreeDLAddView()
        {
            InitializeComponent();
        }
    }
}
