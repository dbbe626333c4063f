using PelneZa.Models.Api;
using SyviLix.ViewModels.Entities;

namespace SyviLix.Controls
{
    /// <summary>
    /// 动态所关于的对象，带收藏和点赞状态
    /// </summary>
    public class UserIntactCards
    {
        public DynamicSource Source { get; }

        public CollectCardsData Collect { get; }

        public PraiseCardData Praise { get; }

        public UserIntactCards(DynamicSource source, CollectCardsData collect, PraiseCardData praise)
        {
            Source = source;
            Collect = collect;
            Praise = praise;
        }
    }
}
