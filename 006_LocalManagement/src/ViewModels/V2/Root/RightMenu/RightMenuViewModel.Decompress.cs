/*
 * Hides the menu, checks the download-zip permission and asks the user to confirm, then processes
 * the resources on a background thread.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Utils;
using System;
using System.Threading.Tasks;
using Application = System.Windows.Application;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void Decompress()
        {
            HideMenu(true);
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.DownloadZip, true)) return;
            if (!MessageWindow.Show(Application.Current.MainWindow, "", "", "", "", null)) return;
            // Task.Run keeps the processing off the UI thread, and async void means the caller
            // cannot observe its exceptions.
            await Task.Run(new Action(ProcessResInfos));
        }
    }
}
