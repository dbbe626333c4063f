/*
 * Holds one entry of the right-click menu settings page as bindable state for Caliburn.Micro
 * views. The five-argument constructor fills only the first group of properties (version,
 * applications text, path and the two flags). The parameterless constructor leaves everything at
 * its defaults, so callers assign the second group one by one. The first group's setters raise a
 * change notice on every assignment. The second group's setters go through Caliburn's Set, which
 * notifies only when the value actually differs.
 */
using Caliburn.Micro;
namespace PelneZa.Options.ViewModels;

public class ApplicationsMenu : PropertyChangedBase
{
    /// <summary>
    /// Installation and Display start true for an entry built with the parameterless constructor,
    /// while the other fields start null or zero.
    /// </summary>
    private bool installation = true;

    private bool display = true;

    private string? applications;

    private string? path;

    private int maxVersion;

    public bool Installation
    {
        get => installation;
        set { installation = value; NotifyOfPropertyChange(); }
    }

    public bool Display
    {
        get => display;
        set { display = value; NotifyOfPropertyChange(); }
    }

    public string? Applications
    {
        get => applications;
        set { applications = value; NotifyOfPropertyChange(); }
    }

    public string? Path
    {
        get => path;
        set { path = value; NotifyOfPropertyChange(); }
    }

    public int MaxVersion
    {
        get => maxVersion;
        set { maxVersion = value; NotifyOfPropertyChange(); }
    }

    /// <summary>
    /// Backing fields for the second group; valueName may stay null, and then the ValueName getter
    /// asks SwitchWidget.GetValueName for the name that goes with Item1 instead of returning null.
    /// </summary>
    private int item1;
    private string? menuItemName;
    private string? description;
    private string? tForPathSaveToRegistry;
    private bool isItemChecked;
    private bool isPublicItem;
    private int versionListControlValue;
    private string? valueName;
    private int type;
    private string? rightMenuMode;

    /// <summary>
    /// 右键菜单项的序号（右键菜单设置页的第几项）
    /// </summary>
    public int Item1 { get => item1; set => Set(ref item1, value); }

    /// <summary>
    /// 右键菜单名称
    /// </summary>
    public string? MenuItemName { get => menuItemName; set => Set(ref menuItemName, value); }

    public string? Description { get => description; set => Set(ref description, value); }

    /// <summary>
    /// 写入注册表的程序或文件夹路径
    /// </summary>
    public string? TForPathSaveToRegistry { get => tForPathSaveToRegistry; set => Set(ref tForPathSaveToRegistry, value); }

    public bool IsItemChecked { get => isItemChecked; set => Set(ref isItemChecked, value); }

    /// <summary>
    /// 未安装到系统右键菜单
    /// </summary>
    public bool IsPublicItem { get => isPublicItem; set => Set(ref isPublicItem, value); }

    public int VersionListControlValue { get => versionListControlValue; set => Set(ref versionListControlValue, value); }

    /// <summary>
    /// 注册表中的名称（未指定时为该序号的名称）
    /// </summary>
    public string? ValueName { get => valueName ?? PelneZa.Common.RightMenu.SwitchWidget.GetValueName(Item1); set => Set(ref valueName, value); }

    /// <summary>
    /// <see cref="PelneZa.Common.RightMenu.ApplicationsMenuType"/>
    /// </summary>
    public int Type { get => type; set => Set(ref type, value); }

    /// <summary>
    /// <see cref="PelneZa.Common.RightMenu.RightMenuMode"/> 的数值
    /// </summary>
    public string? RightMenuMode { get => rightMenuMode; set => Set(ref rightMenuMode, value); }

    /// <summary>
    /// 右键菜单设置页的一项（其余属性逐个赋值）
    /// </summary>
    public ApplicationsMenu()
    {
    }

    /// <summary>
    /// Fills only the first group; Item1 stays 0 and valueName null, so ValueName on such an entry
    /// comes from GetValueName(0).
    /// </summary>
    public ApplicationsMenu(int maxVersion, string apps, string path, bool install, bool display)
    {
        MaxVersion = maxVersion;
        Applications = apps;
        Path = path;
        Installation = install;
        Display = display;

    }
}
