/*
 * Code-behind for the classify-condition query view; its constructor only builds the control tree
 * declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using UserControl = System.Windows.Controls.UserControl;

namespace LocalManagement.Views.V2.Root
{
    /// <summary>
    /// 【 分类条件查询 】XAML
    /// </summary>
    public partial class ClassifyContentView : UserControl
    {
        public ClassifyContentView()
        {
            InitializeComponent();
        }

    }
}
