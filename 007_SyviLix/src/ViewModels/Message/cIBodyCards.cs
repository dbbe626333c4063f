using PraiseCardData = PelneZa.Models.Api.PraiseCardData;
using SyviLix.Controls;
using SyviLix.ViewModels.Entities;
using SyviLix.ViewModels.Message.ContentModel;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 动态列表中的一张卡片：动态本身、它所关于的对象、评论和点赞
    /// </summary>
    public class cIBodyCards : IChildCards
    {
        public DynamicData Dynamic { get; }

        public UserIntactCards Source { get; }

        public cIComment Comment { get; }

        public PraiseCardData Praise { get; }

        public cIBodyCards(DynamicData dynamic, UserIntactCards source, cIComment comment, PraiseCardData praise)
        {
            Dynamic = dynamic;
            Source = source;
            Comment = comment;
            Praise = praise;
        }
    }
}
