namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 更新一个概要项的消息：替换栏目为 Type 的项
    /// </summary>
    public class SynopsisModel
    {
        public SynopsisTypes Type { get; set; }

        public SynopsisViewModel Model { get; set; }
    }
}
