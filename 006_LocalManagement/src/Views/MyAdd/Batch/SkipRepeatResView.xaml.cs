/*
 * Code-behind for SkipRepeatResView; it only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// SkipRepeatResView.xaml 的交互逻辑
    /// </summary>
    public partial class SkipRepeatResView : UserControl
    {
        public SkipRepeatResView()
        {
            InitializeComponent();
        }
    }
}
