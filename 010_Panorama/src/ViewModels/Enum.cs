using System.ComponentModel;

namespace Panorama.ViewModels
{
    /// <summary>
    /// 展示语言跟随
    /// </summary>
    public enum DisplayLanguage
    {
        /// <summary>
        /// Description text is the label shown; the numeric value is what gets stored.
        /// </summary>
        [Description("跟系统")]
        System = 0,
        [Description("中文")]
        Chinese = 1,
        [Description("English")]
        English = 2
    }
    /// <summary>
    /// Values are the speed numbers passed on, not indexes: Slow 4, Middle 6, Fast 8.
    /// </summary>
    public enum RotateSpeed
    {
        /// <summary>
        /// 慢
        /// </summary>
        [Description("慢")]
        Slow = 4,

        /// <summary>
        /// 中
        /// </summary>
        [Description("中")]
        Middle = 6,

        /// <summary>
        /// 快
        /// </summary>
        [Description("快")]
        Fast = 8
    }
}
