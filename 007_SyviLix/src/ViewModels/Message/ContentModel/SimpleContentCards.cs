/*
 * Builds a chat card from a JSON message. The constructor deserializes the message into
 * SimpleChatModel and scans the keys of its extra section. For a maxscript_tool key whose msg_type
 * converts to Feedback, it takes resp_content as the displayed text. It then copies the message id
 * and sender id and looks up the sender profile through HelperTools.
 */
using System;
using SyviLix.Enums;
using SyviLix.Helper;
using Newtonsoft.Json;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class SimpleContentCards : DynamicsCardsBase
    {
        private FromerModel _fromer;
        public FromerModel Fromer
        {
            get => _fromer;
            set => _fromer = value;
        }

        private string _frontcontent;

        public string FrontContent
        {
            get => _frontcontent;
            set => _frontcontent = value;
        }

        private int _id;

        public int Id
        {
            get => _id;
            set => _id = value;
        }

        private string _aliasid;
        public string AliasId
        {
            get => _aliasid;
            set => _aliasid = value;
        }

        public SimpleContentCards(CardsType type, string extra = "")
        {
            this.CardsType = CardsType.ChatCards;
            var json = JsonConvert.DeserializeObject<SimpleChatModel>(extra);
            var keys = json.extra.Keys as dynamic;
            // This local function can read json and set this card's properties. Other keys, and
            // message types other than Feedback, leave FrontContent null.
            void RenderMaxscriptTool(string a)
            {
                switch(a)
                {
                    case "maxscript_tool":
                        switch(HelperTools.ConvertType<MaxScriptToolMsgType>(json.extra.msg_type))
                        {
                            case MaxScriptToolMsgType.Feedback:
                                this.FrontContent = json.extra.resp_content;
                                break;
                        }
                        break;
                }
            }
            foreach(var k in keys)
            {
                RenderMaxscriptTool(k);
            }

            // These assignments run whether or not any key matched, so a card without displayable
            // content still gets its id and sender.
            this.Id = json.id;
            this.AliasId = json.sender_id;
            this.Fromer = HelperTools.Find_Memeber_Bysender_id(json.sender_id);
        }

        public void HonePage()
        {

        }

        public void Action()
        {

        }
    }
}
