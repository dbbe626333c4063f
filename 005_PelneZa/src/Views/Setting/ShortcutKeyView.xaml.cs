using System.Windows.Controls;

namespace PelneZa.Views.Setting
{
    /// <summary>
    /// ShortcutKeyView.xaml 的交互逻辑
    /// </summary>
    public partial class ShortcutKeyView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; shortcut settings behaviour is defined elsewhere.
        /// </summary>
        public ShortcutKeyView()
        {
            InitializeComponent();
        }
    }
}
