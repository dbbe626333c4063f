/*
 * A list card that raises OnClickEvent when clicked. With no subscribers, Click does nothing.
 */
namespace SyviLix.ViewModels.Message.ContentModel
{
    public class MoreCard:ICard
    {
        public delegate void MoreClickHandler();

        public event MoreClickHandler OnClickEvent;

        public void Click()
        {
            OnClickEvent?.Invoke();
        }
    }
}
