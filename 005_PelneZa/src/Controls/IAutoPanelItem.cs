using System.Windows;

namespace PelneZa.Controls
{
    /// <summary>
    /// <see cref="AutoPanel"/> 排布的项：给出宽高，收回排布的位置
    /// </summary>
    public interface IAutoPanelItem
    {
        int Width { get; }

        int Height { get; }

        Rect ArrangeRect { get; set; }

        /// <summary>
        /// 宽高比（每单位高度的宽度）
        /// </summary>
        double ImageScale { get; }
    }
}
