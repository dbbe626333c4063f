using System.Windows;

namespace PelneZa.Controls
{
    /// <summary>
    /// 展示类型改变事件参数
    /// </summary>
    public class DisplayModeChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// ===新的类型====
        /// </summary>
        public DisplayType NewMode { get; set; }
        /// <summary>
        /// ===旧的类型===
        /// </summary>
        public DisplayType OldMode { get; set; }
    }
}
