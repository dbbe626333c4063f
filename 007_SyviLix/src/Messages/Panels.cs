namespace SyviLix.Messages
{
    /// <summary>
    /// 要切换到的外部面板
    /// </summary>
    public class Panels
    {
        public OutPanelsType type { get; set; }
    }
}
