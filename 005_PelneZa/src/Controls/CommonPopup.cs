using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    /// <summary>
    /// 通用弹出层
    /// </summary>
    public class CommonPopup : Popup
    {
    }
}
