/*
 * Code-behind for a settings window, not a user control, which only loads its XAML content through
 * InitializeComponent.
 */
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Views.Setting
{
    /// <summary>
    /// EnterpriseSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class EnterpriseSettingView : Window
    {
        public EnterpriseSettingView()
        {
            InitializeComponent();
        }

    }
}
