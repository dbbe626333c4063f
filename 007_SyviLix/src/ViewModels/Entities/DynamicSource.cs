namespace SyviLix.ViewModels.Entities
{
    /// <summary>
    /// 动态所关于的对象：自身 ID 和其上级（如评论所在的帖子）ID
    /// </summary>
    public class DynamicSource
    {
        public int ID { get; set; }

        public int FID { get; set; }
    }
}
