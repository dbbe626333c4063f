namespace SyviLix.ViewModels.Entities
{
    /// <summary>
    /// 一条动态：类型、ID 和它所关于的对象
    /// </summary>
    public class DynamicData
    {
        public DynamicsTypes Type { get; set; }

        public int ID { get; set; }

        public DynamicSource Source { get; set; }
    }
}
