namespace PelneZa.ViewModels
{
    /// <summary>
    /// 搜索记录的一行
    /// </summary>
    public class ExpoSearchItem
    {
        public int id { get; set; }

        public string search_type { get; set; }

        public string src { get; set; }

        public string payload { get; set; }
    }
}
