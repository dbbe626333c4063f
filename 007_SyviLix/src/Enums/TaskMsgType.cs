namespace SyviLix.Enums
{
    /// <summary>
    /// 任务消息的类型
    /// </summary>
    public enum TaskMsgType
    {
        /// <summary>
        /// 任务
        /// </summary>
        Task
    }
}
