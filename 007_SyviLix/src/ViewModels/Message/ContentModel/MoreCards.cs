/*
 * A "more" child card that exposes a parameterless click event; Click raises it only when at least
 * one handler is subscribed.
 */
namespace SyviLix.ViewModels.Message.ContentModel
{
    public class MoreCards : IChildCards
    {
        public delegate void MoreClickHandler();
        public event MoreClickHandler OnClickEvent;

        public void Click()
        {
            OnClickEvent?.Invoke();
        }

        public MoreCards()
        {

        }
    }
}
