/*
 * Code-behind for a XAML-only user control; it holds no state or handlers.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.InsClassifyContent
{
    /// <summary>
    /// SelectInsClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectInsClassifyView : UserControl
    {
        #region 获取本地变量
        public SelectInsClassifyView()
        {
            // Builds the control's visual tree from its markup.
            InitializeComponent();
        }
        #endregion
    }
}
