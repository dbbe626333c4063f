/*
 * A notification card that passes all its constructor arguments to ConciseBase and then sets
 * itself up. Invite cards get SynopsisTypes set to Show, while Comment, Payment, System and any
 * other type leave it as the base set it. CombinedTitle here only runs the base JsonProperty, and
 * ViewAction only runs the base ViewData.
 */
using Caliburn.Micro;
using Gma.QrCodeNet.Encoding.DataEncodation;
using HandyControl.Controls;
using SyviLix.Network.Web;
using SyviLix.ViewModels.Global;
using PelneZa.Models.Api.Commodity;
using PelneZa.Models.Api.User;
using Newtonsoft.Json;
using System;
using SyviLix.Network.Api.Forms;
using SyviLix.Views.Components;
using PelneZa.Models.Api.Document.Paper;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class SimpleCard : ConciseBase
    {
        /// <summary>
        ///     通知
        /// </summary>
        /// <param name="time">时间</param>
        /// <param name="id">id</param>
        /// <param name="readed">是否已读</param>
        ///  <param name="process">处理与否</param>
        /// <param name="type">类型</param>
        /// <param name="extra">原生Json字符解析后的参数</param>
        public SimpleCard(DateTime time, int id, bool readed, bool process, CardType type,FromerModel fromer, string extra = "") 
            : base(time, id, readed, process, type, fromer,extra)
        {
            switch (_Type)
            {
                case CardType.Comment:
                    break;
                case CardType.Invite:
                    SynopsisTypes = SynopsisTypes.Show;
                    break;
                case CardType.Payment:
                case CardType.System:
                default:
                    break;
            }
            // CombinedTitle is virtual, so an override in a subclass runs here, before that
            // subclass's own constructor body.
            CombinedTitle();
        }

        /// <summary>
        ///     组合标题
        /// </summary>
        public override void CombinedTitle()
        {
            JsonProperty();
        }

        /// <summary>
        ///     查看操作
        /// </summary>
        public override void ViewAction()
        {
            ViewData();
        }
    }
}
