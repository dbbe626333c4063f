using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// ClientSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class ClientSettingsView : UserControl
    {
        /// <summary>
        /// This flag is never set here; the checkboxes are bound by name through Caliburn.Micro
        /// conventions.
        /// </summary>
        private bool _isInitialized;

        public ClientSettingsView()
        {
            InitializeComponent();
        }
    }
}
