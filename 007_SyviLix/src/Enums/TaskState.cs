namespace SyviLix.Enums
{
    /// <summary>
    /// 渲染任务的状态
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// 运行中
        /// </summary>
        Running
    }
}
