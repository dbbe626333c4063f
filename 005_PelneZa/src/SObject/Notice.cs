using Caliburn.Micro;

namespace PelneZa.SObject
{
    /// <summary>
    /// 推送：把消息（如 { msg_type, msg_content }）发布到消息总线 <see cref="GlobalInfo.Aggregator"/>，由订阅它的界面处理
    /// </summary>
    public class Notice
    {
        public static Notice Instance { get; } = new Notice();

        public void Send(object message)
        {
            GlobalInfo.Aggregator.PublishOnUIThreadAsync(message);
        }
    }
}
