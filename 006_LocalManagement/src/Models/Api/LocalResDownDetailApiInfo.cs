using System.Collections.Generic;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 下载资源信息
    /// </summary>
    public class LocalResDownDetailApiInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 文件大小，单位b
        /// </summary>
        public long file_size { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public string file_size_text { get; set; }
        /// <summary>
        /// 需要支付的数据，单位为积分
        /// </summary>
        public int pay_total { get; set; }


        /// <summary>
        /// 需要支付的bi
        /// </summary>
        public string pay_total_text { get; set; }

        /// <summary>
        /// 公告信息
        /// </summary>
        public string notice { get; set; }

        /// <summary>
        /// 支付信息
        /// </summary>
        public List<LocalResPayTypeApiInfo> pay_type_list { get; set; }
    }
}
