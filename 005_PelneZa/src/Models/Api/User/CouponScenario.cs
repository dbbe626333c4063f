namespace PelneZa.Models.Api.User
{
    /// <summary>
    /// 优惠券的适用场景（“不限/全部”即不限场景）
    /// </summary>
    public class CouponScenario
    {
        /// <summary>
        /// 场景名称
        /// </summary>
        public string name { get; set; }
    }
}
