/*
 * WPF user control code-behind whose only work is loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// EnterpriseStorageSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class EnterpriseStorageSettingsView : UserControl
    {
        public EnterpriseStorageSettingsView()
        {
            // Without this call the control stays empty, since its content is declared only in the
            // markup.
            InitializeComponent();
        }
    }
}
