using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// A short notice that an action (title) was done on a kind of resource (text).
    /// </summary>
    public class IconNotification
    {
        private readonly string _title;
        private readonly string _text;

        public IconNotification(string title, string text)
        {
            _title = title;
            _text = text;
        }

        public void Show()
        {
            GlobalInfo.Tip.ShowBottomLeftTip($"{_title} {_text}");
        }
    }
}
