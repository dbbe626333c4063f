/*
 * Plain data classes that describe a resource's download price and payment choices. DownloadInfo
 * is the aggregate: it holds price and label strings, resource lists, a nested DownloadAssetsInfo
 * and two lists of DownloadPayType entries. Property names double as JSON keys under Json.NET's
 * default mapping, so renaming one changes the wire format. DownloadPayType also has members
 * marked to be skipped during serialization.
 */
using System.Collections.Generic;

namespace PelneZa.Models
{
    /// <summary>
    /// 下载信息(charge类)
    /// </summary>
    public class DownloadInfo
    {
        /// <summary>
        /// 原分辨率
        /// </summary>
        public List<string> res_detail { get; set; }
        public int audit_secure_id { get; set; }
        public bool is_vip { get; set; }
        /// <summary>
        /// Shares its element type with pay_type_list below; each entry carries a numeric pay_type
        /// code, a display name, a balance and a price in Value.
        /// </summary>
        public List<DownloadPayType> types { get; set; }

        /// <summary>
        /// renderer_version
        /// </summary>
        public int renderer_version { get; set; }

        /// <summary>
        /// 是否是著名的资源
        /// </summary>
        public bool is_res_noble { get; set; }

        /// <summary>
        /// 使该资源变免费的原因
        /// </summary>
        public string free_reason_str { get; set; }

        /// <summary>
        /// 资源文件类型
        /// </summary>
        public List<string> amount_str { get; set; }

        /// <summary>
        /// 对于会员的识别
        /// </summary>
        public string vip_str { get; set; }

        public int str_line_type { get; set; }
        /// <summary>
        /// Price is kept as an integer, unlike the string-typed sys_price and sys_price_comment
        /// below.
        /// </summary>
        public int final_price { get; set; }
        public List<DownloadPayType> pay_type_list { get; set; }
        public string bottom_str { get; set; }
        public bool is_need_line { get; set; }
        /// <summary>
        /// Nested object of three integers; stays null when the key is absent from the JSON.
        /// </summary>
        public DownloadAssetsInfo assets_info { get; set; }
        public string[] pay_type { get; set; }
        public string sys_price { get; set; }
        public string sys_ad { get; set; }

        /// <summary>
        /// 其他地方显示的原价
        /// </summary>
        public string sys_price_comment { get; set; }

        // 付费下载对话框（ChargeDownloadViewModel.InitInfo）读取的下载信息
        public int type { get; set; }
        public int resCount { get; set; }
        public bool downCookie { get; set; }
        public string syncFilter { get; set; }
        public List<ResDto> RessAll { get; set; }
        public string name { get; set; }
        public bool retire { get; set; }
        public int channel { get; set; }
        public int destination { get; set; }
        public int pay { get; set; }
        public string renderInfo { get; set; }
        public string payUrl { get; set; }
    }

    /// <summary>
    /// Three integer price fields; each defaults to zero when its key is missing.
    /// </summary>
    public class DownloadResPriceInfo
    {
        /// <summary>
        /// 会员价格
        /// </summary>
        public int vip_pay_amount { get; set; }

        /// <summary>
        /// 协币
        /// </summary>
        public int pay_amount { get; set; }

        /// <summary>
        /// 竹笋
        /// </summary>
        public int discount_price { get; set; }

    }

    /// <summary>
    /// 付费信息
    /// </summary>
    public class DownloadAssetsInfo
    {
        public int lb { get; set; }

        public int cash_lb { get; set; }

        public int zeng_dian { get; set; }
    }

    /// <summary>
    /// 付费信息2
    /// </summary>
    public class DownloadPayType
    {
        public int pay_type { get; set; }
        public string pay_name { get; set; }
        public int pay_balance { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public int Value { get; set; }
        /// <summary>
        /// Id is only an alias, since its getter and setter go straight to pay_type, so the two
        /// never disagree; the ignore attribute keeps the code from being written twice.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int Id { get => pay_type; set => pay_type = value; }
        public string Color { get; set; }
        /// <summary>
        /// 尚未选定（对话框的初始付费方式）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool Default { get; set; }
    }
}
