// Stand-in for HandyControl.Controls.MessageBox (the HandyControl UI library is not served).
// Only what the suite calls: Show(text), handed on to the WPF message box.
using System.Windows;

namespace HandyControl.Controls
{
    public sealed class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return System.Windows.MessageBox.Show(messageBoxText);
        }
    }
}
