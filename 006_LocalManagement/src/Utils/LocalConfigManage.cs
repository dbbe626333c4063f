namespace LocalManagement
{
    /// <summary>
    /// Local settings of the enterprise library: the root folder of its resources (empty until set).
    /// </summary>
    public static class LocalConfigManage
    {
        public static string ResDir { get; set; } = "";
    }
}
