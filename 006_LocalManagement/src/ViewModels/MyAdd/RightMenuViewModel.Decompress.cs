/*
 * Hides the multiple-selection menu, requires edit permission for the current data type and a
 * confirmed dialog, then runs ProcessResources on a thread-pool thread so the UI stays responsive.
 */
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd;

/// <summary>右侧菜单</summary>
public partial class RightMenuViewModel : ScreenEx
{
    /// <summary>解压</summary>
    public async void Decompress()
    {
        IsShowMultipleMenu = false;

        if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true)) return;

        // Declining the dialog ends here, with no resources processed.
        if (!GlobalInfo.Tip.ShowDialog(ResourceStrings.ResourceLookup.GetResource(44524),
                ResourceStrings.ResourceLookup.GetResource(28814),
                ResourceStrings.ResourceLookup.GetResource(28822),
                ResourceStrings.ResourceLookup.GetResource(28830), WindowUtil.GetMainWindow())) return;

        await Task.Run(ProcessResources);
    }
}
