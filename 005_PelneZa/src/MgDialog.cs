using Caliburn.Micro;
using System.Windows;

namespace PelneZa
{
    /// <summary>
    /// 对话框管理器，经 <see cref="GlobalInfo.WindowManager"/> 显示视图模型
    /// </summary>
    public class MgDialog : Singleton<MgDialog>, IMgDialog
    {
        private static IWindowManager Manager => GlobalInfo.WindowManager ?? new WindowManager();

        /// <summary>
        /// 模态显示；Data 为 <see cref="ScreenEx.isConfirm"/>（其他视图模型为窗口的 DialogResult）
        /// </summary>
        public Result ShowDialog(IScreen vm)
        {
            var dialogResult = Manager.ShowDialogAsync(vm).GetAwaiter().GetResult();
            if (vm is ScreenEx screen)
                return new Result(true, screen.isConfirm);
            return new Result(dialogResult.HasValue, dialogResult == true);
        }

        public void ShowWindow(IScreen vm) => Manager.ShowWindowAsync(vm);

        public void ShowDesktopAlert(string header, string content)
        {
            GlobalInfo.Log.Info(header + " " + content);
            MessageBox.Show(content, header);
        }
    }
}
