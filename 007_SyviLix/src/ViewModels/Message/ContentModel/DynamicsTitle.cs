/*
 * Builds the header text of a dynamics card from its CardsType. Content gets a localized label
 * looked up through LanguageHelper. For paid and gift cards, ActionConten carries interaction text
 * built from the extra content.
 */
using Caliburn.Micro;
using SyviLix.Messages;
using PelneZa;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 动态卡片头部
    /// </summary>
    public class DynamicsTitle
    {
        /// <summary>
        /// 情感文字（折叠内）
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 交互文字（展开内容）
        /// </summary>
        public string ActionConten { get; set; }


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="type"></param>
        /// <param name="extraContent">额外内容</param>
        public DynamicsTitle(CardsType type,string extraContent="")
        {
            // Types without a case, such as Comments or Collection, leave both Content and
            // ActionConten null.
            switch (type)
            {
                case CardsType.Private://私密
                    Content = LanguageHelper.Get("Dynamics|CardsTypePrivate");
                    break;

                case CardsType.PayFor://付费
                    Content = LanguageHelper.Get("Dynamics|CardsTypePayFor");
                    // The extra text comes first, then a space and the localized View text. For
                    // example, extra "10" yields "10 " followed by that text, while the default
                    // empty extra leaves a leading space.
                    ActionConten = $"{extraContent} {LanguageHelper.Get("View")}";
                    break;

                case CardsType.Reward://礼物
                    Content = LanguageHelper.Get("Dynamics|CardsTypeGift");
                    ActionConten = extraContent;
                    break;

                case CardsType.VipShow://VIP秀
                    Content = LanguageHelper.Get("Dynamics|CardsTypeVipShow");
                    break;

                case CardsType.VipPost://VIP文章
                    Content = LanguageHelper.Get("Dynamics|CardsTypeVipPost");
                    break;

                case CardsType.Forward://转发
                    Content = LanguageHelper.Get("Dynamics|CardsTypeForward");
                    break;

                default:
                    break;
            }
        }
    }
}
