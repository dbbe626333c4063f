using System.Collections.Generic;

namespace SyviLix.Models.MaxScriptTool
{
    /// <summary>
    /// 脚本工具发来的脚本信息（购买、运行脚本时用）
    /// </summary>
    public class MaxScriptToolMsg
    {
        /// <summary>
        /// 脚本ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 脚本名
        /// </summary>
        public string MaxscriptName { get; set; }

        /// <summary>
        /// 是否已购买
        /// </summary>
        public bool IsBuy { get; set; }

        /// <summary>
        /// 授权价格
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// 会员价格
        /// </summary>
        public int NozzlePrice { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public List<MaxScriptPayTypeApiInfo> PayTypeApiMsg { get; set; } = new List<MaxScriptPayTypeApiInfo>();
    }
}
