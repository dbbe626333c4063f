namespace SyviLix.ViewModels.Upgrade
{
    /// <summary>
    /// 一次弹框：所属的 <see cref="CommonDialog"/> 与显示的内容
    /// </summary>
    public class DialogSession
    {
        public DialogSession(CommonDialog dialogHost, object content)
        {
            DialogHost = dialogHost;
            Content = content;
        }

        public CommonDialog DialogHost { get; }

        public object Content { get; private set; }

        public void UpdateContent(object content)
        {
            Content = content;
        }
    }
}
