namespace PelneZa.Models.Api
{
    /// <summary>
    /// 安装包：下载地址与本地保存路径
    /// </summary>
    public class PackagePath
    {
        public string Url { get; set; }

        public string LocalPath { get; set; }
    }
}
