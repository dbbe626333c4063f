/*
 * Holds one signed-in user's account values as public settable properties. Each defaults to null
 * or 0, so a value never assigned reads as null or 0. No method here reads, checks or converts any
 * of them.
 */
namespace PelneZa
{
    public class SigninData
    {
        public int user_id { get; set; } = 0;

        public string user_img { get; set; } = null;

        public int user_lb { get; set; } = 0;

        public int zeng_dian { get; set; } = 0;

        public int cash_lb { get; set; } = 0;

        public int xuan_dian { get; set; } = 0;

        public string user_token { get; set; } = null;

        public string enuser_id { get; set; } = null;

        public string user_name { get; set; } = null;

        /// <summary>
        /// The is_ flags are plain ints, so any number can be stored, not only 0 or 1.
        /// </summary>
        public int is_super_vip { get; set; } = 0;

        //super_vip_endtime: 1660219268
        public string super_vip_endtime { get; set; } = null;

        public int super_vip_remainder_days { get; set; } = 0;

        /// <summary>
        /// Each noble kind repeats the same three fields: an int flag, an end time kept as a
        /// string, and a remaining-day count.
        /// </summary>
        public int is_res_noble { get; set; } = 0;

        public string res_noble_endtime { get; set; } = null;

        public int res_noble_remainder_days { get; set; } = 0;

        public int is_xuanran_noble { get; set; } = 0;

        public string xuanran_noble_endtime { get; set; } = null;

        public int xuanran_noble_remainder_days { get; set; } = 0;

        public int is_zixue_noble { get; set; } = 0;

        public string zixue_noble_endtime { get; set; } = null;

        public int zixue_noble_remainder_days { get; set; } = 0;

        public int is_vr_noble { get; set; } = 0;

        public string vr_noble_endtime { get; set; } = null;

        public int vr_noble_remainder_days { get; set; } = 0;

        public int coupon_count { get; set; } = 0;

        public string homepage_url { get; set; } = null;

        /// <summary>
        /// Counts default to 0, so an unset count and a real zero look the same.
        /// </summary>
        public int likes_num { get; set; } = 0;

        public int fans_num { get; set; } = 0;

        public int comments_num { get; set; } = 0;

        public int followers_num { get; set; } = 0;

        public int user_title { get; set; } = 0;

    }
}
