namespace SyviLix.Enums
{
    /// <summary>
    /// 渲染任务的状态码
    /// </summary>
    public enum TaskStateCode
    {
        /// <summary>
        /// 任务运行中
        /// </summary>
        TaskRunning
    }
}
