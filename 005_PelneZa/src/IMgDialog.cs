/*
 * Dialog manager contract: ShowDialog returns a Result for a Caliburn.Micro screen; ShowWindow and
 * ShowDesktopAlert return nothing.
 */
using Caliburn.Micro;
using System;

namespace PelneZa
{
    /// <summary>
    /// 对话框管理器
    /// </summary>
    public interface IMgDialog: ISingleton, IDisposable
    {
        Result ShowDialog(IScreen vm);
        void ShowWindow(IScreen vm);

        void ShowDesktopAlert(string header,string content);

    }
}
