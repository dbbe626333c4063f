using Caliburn.Micro;
using System.Collections.Generic;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 反馈详情弹窗：发出者头像、名称、时间、内容和图片
    /// </summary>
    public class SuggestFeedBackViewModel : Screen
    {
        public string Avatar { get; set; }

        public string Name { get; set; }

        public string Time { get; set; }

        public string Content { get; set; }

        public List<string> PicturesLink { get; set; }

        public void SetData(string avatar, string name, string time, string content)
        {
            Avatar = avatar;
            Name = name;
            Time = time;
            Content = content;
        }
    }
}
