namespace LocalManagement
{
    /// <summary>
    /// Stand-in for the resource class the batch-add dialog looks its texts and keys up in. It
    /// decodes nothing: every entry is an empty string.
    /// </summary>
    internal static class GlobalRes
    {
        public static string M_入库异常 => string.Empty;
        public static string M_剩余空间 => string.Empty;
        public static string M_同步资源信息失败 => string.Empty;
        public static string M_已入库 => string.Empty;
        public static string M_已添加单体4K2K => string.Empty;
        public static string M_已添加跳过 => string.Empty;
        public static string M_异常 => string.Empty;
        public static string M_批量处理窗口标题 => string.Empty;
        public static string M_数据库数据补全失败 => string.Empty;
        public static string M_数据库未连接 => string.Empty;
        public static string M_正在入库 => string.Empty;
        public static string M_没有高级账号 => string.Empty;
        public static string M_磁盘 => string.Empty;
        public static string M_空间不足 => string.Empty;
        public static string M_识别渲染器规则 => string.Empty;
        public static string P_CanResize => string.Empty;
        public static string P_GuidFormat => string.Empty;
        public static string P_入库 => string.Empty;
        public static string P_失败 => string.Empty;
        public static string P_宽 => string.Empty;
        public static string P_成功 => string.Empty;
        public static string P_添加单体4K2K => string.Empty;
        public static string P_目录分隔符 => string.Empty;
        public static string P_磁盘 => string.Empty;
        public static string P_空间不足 => string.Empty;
        public static string P_等待 => string.Empty;
        public static string P_等待自动 => string.Empty;
        public static string P_高 => string.Empty;
        public static string 离线不能操作入库 => string.Empty;
    }
}
