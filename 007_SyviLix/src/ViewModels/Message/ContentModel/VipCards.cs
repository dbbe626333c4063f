/*
 * VIP card type that derives from DynamicsCardsBase, with no members of its own and an empty
 * constructor.
 */
using Newtonsoft.Json;
using System.Windows;
using SyviLix.Helper;
using SyviLix.Enums;
using System.Windows.Threading;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class VipCards : DynamicsCardsBase
    {
        public VipCards()
        {

        }
    }
}
