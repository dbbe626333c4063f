namespace LocalManagement
{
    /// <summary>
    /// 灵感的本地设置
    /// </summary>
    public class InspirationConfig
    {
        /// <summary>
        /// 磁盘根目录下存放灵感源文件的文件夹（以分隔符结尾）。这是一项设置：树中没有留下它的值，
        /// 默认值在此选定。
        /// </summary>
        public string InspirationFolder { get; set; } = "Inspiration\\";
    }

    public abstract partial class GlobalCache
    {
        /// <summary>
        /// 灵感的本地设置
        /// </summary>
        public static InspirationConfig Config { get; } = new InspirationConfig();
    }
}
