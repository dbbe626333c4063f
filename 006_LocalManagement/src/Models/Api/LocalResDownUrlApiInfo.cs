using System.Collections.Generic;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 下载地址信息
    /// </summary>
    public class LocalResDownUrlApiInfo
    {
        /// <summary>
        /// 流水号
        /// </summary> 
        public string ll_id { get; set; }
        /// <summary>
        /// 下载地址列表
        /// </summary> 
        public List<string> urls { get; set; }
    }
}
