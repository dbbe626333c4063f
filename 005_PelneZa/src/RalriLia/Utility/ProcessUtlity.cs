using System.Diagnostics;

namespace RalriLia.Utility
{
    public static class ProcessUtlity
    {
        /// <summary>
        /// 当前程序的完整路径
        /// </summary>
        public static string CurrentApplicationPath => Process.GetCurrentProcess().MainModule?.FileName;
    }
}
