using System.Windows;

namespace LocalManagement.Themes
{
    /// <summary>
    /// 带主题的窗口：IsDarkTheme 为暗色主题，树形控件的模板与样式选择器按它取暗色或亮色
    /// </summary>
    public class SkinWindow : Window
    {
        /// <summary>
        /// 是否为暗色主题
        /// </summary>
        public bool IsDarkTheme { get; set; }
    }
}
