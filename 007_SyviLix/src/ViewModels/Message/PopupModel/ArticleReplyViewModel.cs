using Caliburn.Micro;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 文章评论的回复弹窗：发出者头像、名称、时间和回复
    /// </summary>
    public class ArticleReplyViewModel : Screen
    {
        public string Avatar { get; set; }

        public string Name { get; set; }

        public string Time { get; set; }

        public ArticleReplyCarrier Reply { get; set; }

        public void SetData(string avatar, string name, string time, ArticleReplyCarrier reply)
        {
            Avatar = avatar;
            Name = name;
            Time = time;
            Reply = reply;
        }
    }
}
