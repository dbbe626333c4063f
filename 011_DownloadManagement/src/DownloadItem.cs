namespace DownloadManagement
{
    /// <summary>
    /// 下载队列项
    /// </summary>
    public class DownloadItem
    {
        public int Id { get; set; }
        public string Url { get; set; }
        public string Path { get; set; }
        public State State { get; set; }
        public int TypeId { get; set; }
        public string Alis_Id { get; set; }
    }
}
