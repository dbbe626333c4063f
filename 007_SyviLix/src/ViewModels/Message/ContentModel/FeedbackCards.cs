/*
 * Feedback card model that carries a sender string and a numeric id. Its constructor marks the
 * card as a ChatCards kind and hands the extra JSON text to Json.NET to read as a
 * FeedbackChatDeserialzieModel.
 */
using SyviLix.Helper;
using Newtonsoft.Json;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class FeedbackCards : DynamicsCardsBase
    {
        private string _fromer;
        public string Fromer
        {
            get => _fromer;
            set => _fromer = value;
        }

        private int _id;
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        public FeedbackCards(CardsType type , string extra)
        {
            this.CardsType = CardsType.ChatCards;
            JsonConvert.DeserializeObject<FeedbackChatDeserialzieModel>(extra);

        }
    }
}
