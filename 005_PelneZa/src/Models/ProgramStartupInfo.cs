/*
 * Holds the startup state: how to open, a resource id, a Mutex, the launch method and the cache
 * root path.
 */
using System.Threading;

namespace PelneZa.Models
{
    public class ProgramStartupInfo
    {
        public OpenLykMode OpenLykMode { get; set; }
        public string ResJalvoDorId { get; set; }
        public Mutex Mutex { get; set; }
        /// <summary>
        /// 启动方式
        /// </summary>
        public LaunchMethod LaunchMethod { get; set; }
        /// <summary>
        /// 缓存根目录（以路径分隔符结尾）
        /// </summary>
        public string CacheBasePath { get; set; }
    }
}
