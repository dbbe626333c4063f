namespace SyviLix.Enums
{
    /// <summary>
    /// Numeric values are the message codes exchanged with the script tool. Value 1 is unused, so
    /// keep each member's explicit number when adding or reordering members.
    /// </summary>
    public enum MaxScriptToolMsgType
    {
        /// <summary>
        /// 调用API
        /// </summary>
        Api = 0,

        /// <summary>
        /// 跳转网页
        /// </summary>
        ScriptWeb = 2,
        /// <summary>
        /// 购买至尊VIP
        /// </summary>
        BuyNobleView = 3,
        /// <summary>
        /// 购买脚本
        /// </summary>
        BuyScriptView = 4,

        /// <summary>
        /// 获取数据
        /// </summary>
        GetUserInfo = 5,

        /// <summary>
        /// 执行脚本
        /// </summary>
        ExecuteScript = 6,

        /// <summary>
        /// 切换账号为个人
        /// </summary>
        ChangeToPersonal = 7,
        
        /// <summary>
        /// 切换账号为企业
        /// </summary>
        ChangeToEnterprise = 8,

        /// <summary>
        /// 添加脚本
        /// </summary>
        AddScript = 9,

        /// <summary>
        /// 用户行为日志
        /// </summary>
        UserBehavior = 10,

        /// <summary>
        /// 下载脚本
        /// </summary>
        DownloadScript = 11,

        /// <summary>
        /// 消息
        /// </summary>
        LykTip = 12,

        /// <summary>
        /// 反馈回复
        /// </summary>
        Feedback = 13
    }
}
