using System.Windows.Controls.Primitives;

namespace PelneZa.Controls
{
    /// <summary>
    /// 装饰层弹出框
    /// </summary>
    public class AdornerPopup : Popup
    {
    }
}
