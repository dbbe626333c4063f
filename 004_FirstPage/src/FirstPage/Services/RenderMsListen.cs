using Caliburn.Micro;
using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// Listens on the MessageBus from creation until its token is unsubscribed, and hands each
    /// message on to the event aggregator as a "RenderMessage" result.
    /// </summary>
    public class RenderMsListen
    {
        public string token;

        public RenderMsListen()
        {
            token = MessageBus.Subscribe(OnMessage);
        }

        void OnMessage(object message)
        {
            GlobalInfo.Aggregator?.PublishOnUIThreadAsync(new Result<object>("RenderMessage", message));
        }
    }
}
