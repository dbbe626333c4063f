namespace PelneZa
{
    /// <summary>
    /// 下载的参数
    /// </summary>
    public class DownloadParams : ApiParamBase
    {
        /// <summary>
        /// 资源ID
        /// </summary>
        public string ll_id { get; set; }        

        /// <summary>
        ///  是否使用积分', '0表示使用积分,1表示非积分',
        /// </summary>
        public int pay_type { get; set; }

        /// <summary>
        ///   '0：网站下载1：PC客户端直接下载2：翻译下载3：快速下载',   
        /// </summary>
        public int down_way { get; set; }

        /// <summary>
        /// XUI.DownSource + index：0：网站前端1：PC客户端2：快速下载客户端3：翻译客户端
        /// </summary>
        public int down_source { get; set; }

        /// <summary>
        ///  下载渠道id,IC.XUI._hostChannel,'  
        /// </summary>
        public int down_channel { get; set; }

        /// <summary>
        /// pc客户端请求参数 ?down_source=1 不传默认 0
        /// </summary>
        public int lyk_down_source { get; set; }

        /// <summary>
        /// 下载资源版本的ID
        /// </summary>
        public int action_id { get; set; }
    }
}
