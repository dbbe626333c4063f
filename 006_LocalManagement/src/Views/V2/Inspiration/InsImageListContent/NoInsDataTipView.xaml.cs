/*
 * Code-behind for a user control with no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.InsImageListContent
{
    /// <summary>
    /// NoInsDataTipView.xaml 的交互逻辑
    /// </summary>
    public partial class NoInsDataTipView : UserControl
    {
        #region 获取本地变量
        public NoInsDataTipView()
        {
            // Creates the elements defined in the markup.
            InitializeComponent();
        }
        #endregion
    }
}
