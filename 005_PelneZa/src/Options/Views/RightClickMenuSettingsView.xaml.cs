using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// RightClickMenuSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class RightClickMenuSettingsView : UserControl
    {
        public RightClickMenuSettingsView()
        {
            // Builds the named controls that Caliburn.Micro binds to the view model by name.
            InitializeComponent();
        }
    }
}
