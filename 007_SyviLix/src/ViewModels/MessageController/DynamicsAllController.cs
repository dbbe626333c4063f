using SyviLix.ViewModels.Entities;
using SyviLix.ViewModels.Message.ContentModel;
using System.Collections.Generic;

namespace SyviLix.ViewModels.MessageController
{
    /// <summary>
    /// 按类型缓存的动态卡片
    /// </summary>
    public class DynamicsAllController
    {
        private readonly Dictionary<DynamicsTypes, List<IChildCards>> cache = new Dictionary<DynamicsTypes, List<IChildCards>>();

        /// <summary>
        /// 该类型已缓存的卡片（没有时为空列表）
        /// </summary>
        public List<IChildCards> GetCacheApplication(DynamicsTypes type)
        {
            if (cache.TryGetValue(type, out var cards) == false)
                cache[type] = cards = new List<IChildCards>();
            return cards;
        }
    }
}
