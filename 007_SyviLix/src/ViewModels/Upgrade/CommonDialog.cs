using System;
using System.Collections.Generic;

namespace SyviLix.ViewModels.Upgrade
{
    /// <summary>
    /// 弹框：打开时调用 DialogOpenedEventHandler，由 handler 处理会话，关闭时调用 DialogClosingEventHandler
    /// </summary>
    public class CommonDialog
    {
        public EventHandler<DialogOpenedEventArgs> DialogOpenedEventHandler { get; set; }

        public EventHandler<DialogClosingEventArgs> DialogClosingEventHandler { get; set; }

        public bool? ShowDialog(object content, SessionDialogHandler handler, EventHandler<DialogOpenedEventArgs> opened, EventHandler<DialogClosingEventArgs> closing, IDictionary<string, object> parameters)
        {
            DialogOpenedEventHandler = opened;
            DialogClosingEventHandler = closing;
            var session = new DialogSession(this, content);
            DialogOpenedEventHandler?.Invoke(this, new DialogOpenedEventArgs(session));
            var result = handler.Handle(session, parameters);
            DialogClosingEventHandler?.Invoke(this, new DialogClosingEventArgs(session));
            return result;
        }
    }
}
