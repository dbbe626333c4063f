/*
 * Code-behind for a user control defined wholly in XAML, adding no logic.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.InsClassifyContent
{
    /// <summary>
    /// InsClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class InsClassifyView : UserControl
    {
        #region 获取本地变量
        public InsClassifyView()
        {
            // Loads the XAML markup into this control.
            InitializeComponent();
        }
        #endregion
    }
}
