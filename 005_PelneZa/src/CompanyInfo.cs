
/*
 * Holds the profile data shown in the personal-info area: the player's match fields and the
 * matched studio's contact, media, pricing, coin and popularity values. Every shown property is a
 * plain get/set auto-property, so callers set and read values directly with no computation or
 * validation. CompanyInfo derives from NotifyBase and nests a CompanyDownloadCoinsInfo through
 * studio_down_coins_info, which splits download coins into exchanged and gifted amounts.
 */
namespace PelneZa
{
    /// <summary>
    /// 个人信息区域：工作室信息、主播信息
    /// </summary>
    public class CompanyInfo : NotifyBase
    {
        /// <summary>
        /// 匹配玩家推广码
        /// </summary>
        private int _rule_id;

        /// <summary>
        /// Being an int, this defaults to 0 until a caller assigns it, so 0 cannot be told apart
        /// from an unset value.
        /// </summary>
        public int rule_id { get; set; }

        /// <summary>
        /// 企业已入驻
        /// </summary>
        public bool IsSettled { get; set; }

        /// <summary>
        /// 玩家真实姓名
        /// </summary>
        private string _real_name;

        public string real_name { get; set; }

        /// <summary>
        /// 玩家手机号
        /// </summary>
        private string _user_tel;

        public string user_tel { get; set; }

        /// <summary>
        /// 匹配到的工作室ID
        /// </summary>
        private int _company_id;

        /// <summary>
        /// Kept separate from studio_id below; nothing in this class keeps the two ids equal.
        /// </summary>
        public int company_id { get; set; }

        /// <summary>
        /// 是否属于签约工作室
        /// </summary>
        private bool _in_company;

        /// <summary>
        /// This flag and out_company are independent bools, so the class lets both be true or both
        /// be false at once.
        /// </summary>
        public bool in_company { get; set; }

        /// <summary>
        /// 是否是保底工作室，玩家看到的保底工作室信息关系到提成比例
        /// </summary>
        private bool _out_company;

        public bool out_company { get; set; }

        /// <summary>
        /// 工作室ID
        /// </summary>
        private int _studio_id;

        public int studio_id { get; set; }

        /// <summary>
        /// 工作室logo
        /// </summary>
        private string _studio_logo;

        public string studio_logo { get; set; }

        /// <summary>
        /// 工作室背景图片
        /// </summary>
        private string _studio_bgimg;

        public string studio_bgimg { get; set; }

        /// <summary>
        /// 工作室所在省
        /// </summary>
        private string _studio_province;

        public string studio_province { get; set; }

        /// <summary>
        /// 工作室所在市
        /// </summary>
        private string _studio_city;

        public string studio_city { get; set; }

        /// <summary>
        /// 工作名称
        /// </summary>
        private string _studio_name;

        public string studio_name { get; set; }

        public int studio_people { get; set; }

        private int _studio_people;

        private string _studio_qr;

        public string studio_qr { get; set; }

        private string _studio_qq;

        public string studio_qq { get; set; }

        private string _studio_wx;

        public string studio_wx { get; set; }

        private string _studio_tel;

        public string studio_tel { get; set; }

        private string _studio_website;

        public string studio_website { get; set; }

        private int _studio_toll;

        /// <summary>
        /// Both toll values are plain ints with no range check, so negative values are accepted as
        /// given.
        /// </summary>
        public int studio_toll { get; set; }

        private int _studio_toll_pano;

        public int studio_toll_pano { get; set; }

        /// <summary>
        /// 工作室介绍
        /// </summary>
        private string _studio_business;

        public string studio_business { get; set; }

        private int _studio_down_coins;

        /// <summary>
        /// Stored apart from studio_down_coins_info; nothing ties this total to studio_lb plus
        /// studio_zengdian.
        /// </summary>
        public int studio_down_coins { get; set; }

        private int _studio_cashlb_coins;

        public int studio_cashlb_coins { get; set; }

        private int _studio_xuanran_coins;

        public int studio_xuanran_coins { get; set; }

        private CompanyDownloadCoinsInfo _studio_down_coins_info;

        /// <summary>
        /// A reference-type property, so it is null until assigned, and readers must check it
        /// before reading studio_lb or studio_zengdian.
        /// </summary>
        public CompanyDownloadCoinsInfo studio_down_coins_info { get; set; }

        private int _sync_count;

        public int sync_count { get; set; }

        private string _studio_web_url;

        public string studio_web_url { get; set; }

        private bool _is_vip;

        /// <summary>
        /// Independent of studio_vip_type, so a nonzero type can coexist with is_vip being false.
        /// </summary>
        public bool is_vip { get; set; }

        private int _studio_vip_type;

        public int studio_vip_type { get; set; }

        private int _praised_count;

        /// <summary>
        /// These counters have no lower bound and default to 0, so any int, including a negative
        /// one, is stored unchanged.
        /// </summary>
        public int praised_count { get; set; }

        private int _fan_count;

        public int fan_count { get; set; }

        private int _browse_count;

        public int browse_count { get; set; }

        private bool _is_certification;

        public bool is_certification { get; set; }
    }

    /// <summary>
    /// 工作室下载钻数详情
    /// </summary>
    public class CompanyDownloadCoinsInfo
    {
        /// <summary>
        /// 兑换的钻数
        /// </summary>
        private int _studio_lb;

        /// <summary>
        /// This value and studio_zengdian both default to 0 when a new CompanyDownloadCoinsInfo is
        /// created without setting them.
        /// </summary>
        public int studio_lb { get; set; }

        /// <summary>
        /// 赠送的钻数
        /// </summary>
        private int _studio_zengdian;

        public int studio_zengdian { get; set; }
    }
}
