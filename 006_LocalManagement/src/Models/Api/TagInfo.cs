namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 标签（接口返回的标签id与名称）
    /// </summary>
    public class TagInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
