namespace SyviLix.Messages
{
    /// <summary>
    /// 卡片向外部发出的操作请求
    /// </summary>
    public static class SendMessage
    {
        /// <summary>
        /// 操作请求的处理者
        /// </summary>
        public static InvokeHandler Handler { get; } = new InvokeHandler();

        /// <summary>
        /// 外部面板的切换
        /// </summary>
        public static PanelManager PanelManager { get; } = new PanelManager();
    }
}
