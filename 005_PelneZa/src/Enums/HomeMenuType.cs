namespace PelneZa.Enums
{
    /// <summary>
    /// 主界面菜单（页面）的类型
    /// </summary>
    public enum HomeMenuType
    {
        Online,
        Local,
        OnlineResShow,
        SpecifyOnlineResShow,
        ResDetail,
        Result,
        ModelView,
        VideoView,
        VMaterialsView,
        MattingView,
        ComparView,
        Upgrade,
        SimpleLaucherUI,
        ScriptToolDeployPage,
        VipRechargePage,
        PaymentCardPage,
        MaxOrderPage,
        CustomerServicePage,
        优质工厂,
        首页内容
    }
}
