namespace SyviLix.Helper
{
    /// <summary>
    /// 渲染任务聊天消息（extra 含 Task 列表）
    /// </summary>
    public class TaskChatDeserializeModel
    {
        public object extra { get; set; }
    }
}
