using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using PelneZa.Options.ViewModels;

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

        /// <summary>
        /// A key pressed in a row's box becomes that row's shortcut: the box is named after the model's Mapkeys property
        /// and holds it in its Tag.
        /// </summary>
        private void MapkeyKeyDown(object sender, KeyEventArgs e)
        {
            var box = (TextBox)sender;
            (DataContext as ShortcutKeyViewModel)?.KeyDown(e, box.Name, (Mapkeys)box.Tag);
            e.Handled = true;
        }

        private void MapkeyTextInput(object sender, TextCompositionEventArgs e) => (DataContext as ShortcutKeyViewModel)?.VoidInput(e);
    }

    /// <summary>
    /// Shows a stored shortcut (modifiers in the high word, Win32 virtual key in the low word) as its key; none shows empty.
    /// </summary>
    public class VirtualKeyTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var virtualKey = (int)value;
            var key = KeyInterop.KeyFromVirtualKey(virtualKey & 0xFFFF);
            var modifiers = (ModifierKeys)(virtualKey >> 16);
            if (key == Key.None)
                return string.Empty;
            return modifiers == ModifierKeys.None ? key.ToString() : modifiers + "+" + key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
