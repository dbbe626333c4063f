using SyviLix.Controls;
using System.Windows;

namespace SyviLix.Dialogs
{
    /// <summary>
    /// A modal message: title, message and an optional detail line, shown in MainMessageBox.
    /// </summary>
    public class ModelDialog
    {
        readonly Window owner;
        readonly string title;
        readonly string message;
        readonly string determineText;

        public ModelDialog(Window owner, string title, string message, string detail, string determineText = "确定")
        {
            this.owner = owner;
            this.title = title;
            this.message = string.IsNullOrEmpty(detail) ? message : message + "\n" + detail;
            this.determineText = determineText;
        }

        public bool? ShowDialog() => MainMessageBox.ShowDialog(message, owner, determineText, "取消", title);
    }
}
