using SyviLix.ViewModels.Message;
using System.Collections.Generic;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 概要项：绑定的卡片类型及其提醒数
    /// </summary>
    public class SynopsisController
    {
        private readonly Dictionary<CardsType, string> reminds = new Dictionary<CardsType, string>();
        private CardsType binding;

        /// <summary>
        /// 之后选出的概要项属于这种卡片
        /// </summary>
        public void BindingSynopsis(CardsType type)
        {
            binding = type;
            if (reminds.ContainsKey(type) == false)
                reminds[type] = null;
        }

        /// <summary>
        /// 设置这种卡片的提醒数
        /// </summary>
        public void PushMessageRemind(string remind, CardsType type) => reminds[type] = remind;

        /// <summary>
        /// 栏目 type 的概要项：绑定的卡片类型和它的提醒数
        /// </summary>
        public IEnumerable<SynopsisViewModel> SelectorChildCards(SynopsisTypes type)
        {
            reminds.TryGetValue(binding, out var remind);
            yield return new SynopsisViewModel { Type = type, Cards = binding, Remind = remind };
        }
    }
}
