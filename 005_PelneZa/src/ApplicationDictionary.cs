using System.IO;

namespace PelneZa
{
    /// <summary>
    /// 程序使用的目录
    /// </summary>
    public static class ApplicationDictionary
    {
        /// <summary>
        /// 下载的临时目录
        /// </summary>
        public static string DownTempPath { get; set; } = Path.Combine(Path.GetTempPath(), "RalriLia", "DownTemp");
    }
}
