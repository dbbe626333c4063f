namespace SyviLix.Services
{
    /// <summary>
    /// 界面间的跳转
    /// </summary>
    public static class RouterService
    {
        public static Router Router { get; } = new Router();
    }
}
