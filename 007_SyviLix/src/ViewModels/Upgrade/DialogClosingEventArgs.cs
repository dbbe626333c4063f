using System;

namespace SyviLix.ViewModels.Upgrade
{
    public class DialogClosingEventArgs : EventArgs
    {
        public DialogClosingEventArgs(DialogSession session)
        {
            Session = session;
        }

        public DialogSession Session { get; }
    }
}
