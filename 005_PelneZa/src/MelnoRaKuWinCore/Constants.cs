namespace MelnoRaKuWinCore.Common
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 支持的最低 Chrome 内核版本
        /// </summary>
        public const int DefaultChromeMinVersion = 90;
    }

    /// <summary>
    /// 系统信息
    /// </summary>
    public static class SystemInformationHelper
    {
        /// <summary>
        /// 没有 Chrome 内核（打印出的数据）
        /// </summary>
        public const int NoChromePrint = -1;

        /// <summary>
        /// 没有 Chrome 内核（读取打印的数据）
        /// </summary>
        public const int NoChromePrintRead = -2;

        /// <summary>
        /// 没有快手数据（打印出的数据）
        /// </summary>
        public const int NoKwaiPrint = -3;

        /// <summary>
        /// 没有快手数据（读取打印的数据）
        /// </summary>
        public const int NoKwaiPrintRead = -4;
    }
}
