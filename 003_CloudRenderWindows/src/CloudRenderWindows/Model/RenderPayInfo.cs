/*
 * Carries the fields of one render payment summary, most as ready-made text, through plain
 * properties with no checks or formatting logic.
 */
using Newtonsoft.Json;

namespace CloudRenderWindows.Model
{
    public class RenderPayInfo
    {
        private string _title;
        private int _isVip;
        private string _runTimeText;
        private string _threadCountText;
        private string _priceText;
        private string _calcPriceText;
        private string _amountText;
        private string _discountText;
        /// <summary>
        /// Kept as a string beside amount_text; the class neither keeps the two in step nor parses
        /// either.
        /// </summary>
        private string _amount;
        /// <summary>
        /// Like Is_vip, an int with no range enforced here, so any integer value is accepted.
        /// </summary>
        private int _payStatus;
        public string title { get { return _title; } set { _title = value; } }
		public int Is_vip { get { return _isVip; } set { _isVip = value; } }
		public string run_time_text { get { return _runTimeText; } set { _runTimeText = value; } }
		public string thread_count_text { get { return _threadCountText; } set { _threadCountText = value; } }
		public string price_text { get { return _priceText; } set { _priceText = value; } }
		public string calc_price_text { get { return _calcPriceText; } set { _calcPriceText = value; } }
		public string amount_text { get { return _amountText; } set { _amountText = value; } }
		public string discount_text { get { return _discountText; } set { _discountText = value; } }
		public string amount { get { return _amount; } set { _amount = value; } }
		public int pay_status { get { return _payStatus; } set { _payStatus = value; } }
	}
}
