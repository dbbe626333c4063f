using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// PasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro binds the Password box, three buttons and the Error text by name to view-model members.
        /// </summary>
        public PasswordView()
        {
            InitializeComponent();
        }
    }
}
