/*
 * Code-behind for the recharge user control, whose constructor just builds the content declared in
 * its XAML markup.
 */
using FirstPage.ViewModels;
using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// RechargeView.xaml 的交互逻辑
    /// </summary>
    public partial class RechargeView : UserControl
    {
        public RechargeView()
        {
            InitializeComponent();
        }
    }
}
