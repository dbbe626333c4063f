/*
 * Code-behind with only a constructor that loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// 编辑画面的入口控件
    /// </summary>
    public partial class EditMainView : UserControl
    {
        public EditMainView()
        {
            InitializeComponent();
        }
    }
}
