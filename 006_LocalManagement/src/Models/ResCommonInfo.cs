using PelneZa;
using PelneZa.Controls;

namespace LocalManagement.Models;

public class ResCommonInfo : NotifyBase, IAutoPanelItem
{
    public double PerCentum { get; set; }

    public ResCommonInfo()
    {
        // Every instance starts with this ratio. Later assignments raise no change notification.
        PerCentum = 1.2401574803149606;
    }
}
