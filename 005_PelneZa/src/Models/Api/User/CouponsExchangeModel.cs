namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券兑换的应答
    /// </summary>
    public class CouponsExchangeModel
    {
        /// <summary>
        /// 是否兑换成功
        /// </summary>
        public bool Data { get; set; }
    }
}
