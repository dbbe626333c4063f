namespace PelneZa.Models.Api
{
    /// <summary>
    /// 消息通知-动态类型（企业后台）
    /// </summary>
    public enum EnterpriseDynamicType
    {
        /// <summary>
        /// 通知客户-作品中心-评论
        /// </summary>
        CasesComments = 1,
        /// <summary>
        /// 通知客户-预约中心-设计预约
        /// </summary>
        DesignAppointment = 2,
        /// <summary>
        /// 通知客户-预约中心-体验官网
        /// </summary>
        VisitWebSite = 3,
        /// <summary>
        /// 通知客户-订阅量变动
        /// </summary>
        Subscribe = 4,
        /// <summary>
        /// 通知客户-权限变动
        /// </summary>
        PermissionChanges = 5,
        /// <summary>
        /// 通知客户-充值到账提示
        /// </summary>
        Recharge = 6,
        /// <summary>
        /// 通知客户-积分短信余额不足
        /// </summary>
        Insufficient = 7,
        /// <summary>
        /// 通知客户-主账户或子账户姓名变动
        /// </summary>
        NameChanges = 8,
        /// <summary>
        /// 通知客户_渲染到期通知
        /// </summary>
        RenderTask = 9,
    }
}
