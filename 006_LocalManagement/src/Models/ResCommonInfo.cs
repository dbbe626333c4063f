/*
 * Holds size, layout rectangle and scale for one auto-panel item; ImageScale just returns
 * PerCentum.
 */
using PelneZa;
using PelneZa.Controls;

namespace LocalManagement.Models;

public class ResCommonInfo : NotifyBase, IAutoPanelItem
{
    public double PerCentum { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public System.Windows.Rect ArrangeRect { get; set; }

    public double ImageScale => PerCentum;

    public ResCommonInfo()
    {
        // Each new instance starts at this fixed scale.
        PerCentum = 1.2401574803149606;
    }
}
