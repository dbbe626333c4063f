using Caliburn.Micro;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 消息中心的一个概要项：所属栏目、卡片类型和提醒数
    /// </summary>
    public class SynopsisViewModel : Screen
    {
        public SynopsisTypes Type { get; set; }

        public CardsType Cards { get; set; }

        public string Remind { get; set; }
    }
}
