using SyviLix.Core.Api;
using Newtonsoft.Json;
using System.Windows;
using SyviLix.Core.BrowserHelper;
using SyviLix.Helper;
using SyviLix.Enums;
using SyviLix.Base;
using System.Windows.Threading;
using SyviLix.Global;
using SyviLix.DB;
using SyviLix.Core.Models.Client;
using SyviLix.Flags.SocketMsgModel;
using SyviLix.Pages;
using SyviLix.Software.Head;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// A VIP notice card with no state of its own; all it carries comes from the base class.
    /// </summary>
    public class VipCards : DynamicsCardsBase
    {
        public VipCards()
        {

        }
    }
}
