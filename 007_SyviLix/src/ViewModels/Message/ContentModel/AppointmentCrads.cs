/*
 * Appointment card model that derives from DynamicsCardsBase and holds its sender as a
 * FromerModel; its constructor sets the card kind to AppointmentCards.
 */
using SyviLix.Helper;
using Newtonsoft.Json;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class AppointmentCrads : DynamicsCardsBase
    {
        private FromerModel _fromer;
        public FromerModel Fromer
        {
            get => _fromer;
            set => _fromer = value;
        }

        public AppointmentCrads(CardsType type)
        {
            this.CardsType = CardsType.AppointmentCards;
        }

    }
}
