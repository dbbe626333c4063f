/*
 * Code-behind for a user control that only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// CopyrightView.xaml 的交互逻辑
    /// </summary>
    public partial class CopyrightView : UserControl
    {
        public CopyrightView()
        {
            InitializeComponent();
        }
    }
}
