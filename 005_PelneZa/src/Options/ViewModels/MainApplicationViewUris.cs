using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 选项页打开的子页面与提示框
    /// </summary>
    public static class MainApplicationViewUris
    {
        /// <summary>
        /// 提示框的按钮
        /// </summary>
        public enum OtherDialogButtons
        {
            OK = 0
        }

        public static void ShowExportStorage()
        {
            MenuViewModel.ShowPage(new Views.ExportStorageView(), new ExportStorageViewModel());
        }

        public static void ShowImportStorage()
        {
            MenuViewModel.ShowPage(new Views.ImportStorageView(), new ImportStorageViewModel());
        }

        public static void ShowImport3DL()
        {
            MenuViewModel.ShowPage(new Views.Import3DLView(), new Import3DLViewModel());
        }

        public static void ShowExport3DL()
        {
            MenuViewModel.ShowPage(new Views.Export3DLView(), new Export3DLViewModel());
        }

        /// <summary>
        /// 关闭导入3DL的页面
        /// </summary>
        public static void HideImport3DLibrary()
        {
            Execute.OnUIThread(() => Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.Content is Views.Import3DLView)?.Close());
        }

        /// <summary>
        /// 选择文件夹，确定后把路径交给 selected
        /// </summary>
        public static void ShowFolderBrowserDialog(Action<string> selected)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                selected(dialog.SelectedPath);
            }
        }

        /// <summary>
        /// 记录并提示
        /// </summary>
        public static void NLogPopup(string message)
        {
            GlobalInfo.Log.Info(message);
            GlobalInfo.Tip.ShowCenterTip(message);
        }

        public static void MessageBoxPopup(string message, MessageBoxButton button, MessageBoxImage image, Action<MessageBoxResult> result)
        {
            result(MessageBox.Show(message, string.Empty, button, image));
        }

        public static void OtherDialogPopup(string message, string title, OtherDialogButtons buttons)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK);
        }

        /// <summary>
        /// 在后台线程运行（不阻塞界面）
        /// </summary>
        public static void Winform(Action action)
        {
            Task.Run(action);
        }
    }
}
