using Caliburn.Micro;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 动态卡片基类
    /// </summary>
    public abstract class DynamicsCardsBase : PropertyChangedBase, IChildCards
    {
        /// <summary>
        /// 卡片类型
        /// </summary>
        public CardsType Type { get; set; }

        /// <summary>
        /// 卡片类型（同 Type）
        /// </summary>
        public CardsType CardsType
        {
            get => Type;
            set => Type = value;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public DynamicsTitle Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
    }
}
