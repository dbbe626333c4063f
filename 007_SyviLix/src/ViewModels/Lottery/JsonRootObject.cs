using System.Collections.Generic;

namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// 记录列表的应答数据
    /// </summary>
    public class JsonRootObject
    {
        /// <summary>
        /// 总页数
        /// </summary>
        public int total { get; set; }

        public List<Record> record { get; set; }
    }
}
