namespace SyviLix.Messages
{
    /// <summary>
    /// 外部面板的类型
    /// </summary>
    public enum OutPanelsType
    {
        /// <summary>
        /// 按钮列表
        /// </summary>
        ButtonList
    }
}
