/*
 * Code-behind for a filter user control whose content lives entirely in XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.InsImageListContent.Filter
{

    /// <summary>
    /// ColorView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorView : UserControl
    {

        #region 获取本地变量
        public ColorView()
        {
            // Loads the XAML content.
            InitializeComponent();
        }
        #endregion

    }
}
