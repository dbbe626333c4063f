using System.Windows;

namespace PelneZa.Controls
{
    /// <summary>
    /// 带遮罩的弹出窗口
    /// </summary>
    public class MaskWindow : Window
    {
    }
}
