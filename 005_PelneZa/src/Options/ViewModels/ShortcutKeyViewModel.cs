/*
 * Keeps the user's shortcut settings as Mapkeys objects, lets the settings page capture key
 * presses into them, and registers them as system-wide hotkeys on the main window through User32.
 * Each hotkey's id is a global atom made from the shortcut's name, and RegisteredHotkeys maps the
 * name to that id so it can later be unregistered and the atom deleted. InitializationAllHotKey
 * registers a fixed list, and RegisteredHotkey swaps one shortcut after it changes. Defaults only
 * rewrites stored values. WindowProc turns an incoming packed value back into a key and hands its
 * name to GlobalInfo.Context.ShortcutKeyEvent.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace PelneZa.Options.ViewModels;

// Kept as JSON with the options: Caliburn's PropertyChangedBase is a data contract, so Json.NET writes only marked members unless told otherwise.
[JsonObject(MemberSerialization.OptOut)]
public class ShortcutKeyViewModel : Screen
{
    /// <summary>
    /// Win32 message number a window receives when one of its registered hotkeys is pressed.
    /// </summary>
    public const int WM_HOTKEY = 0x0312;

    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error read the failure code afterwards, as the
    /// registration methods do when RegisterHotKey returns false.
    /// </summary>
    [DllImport("User32.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
    public static extern bool RegisterHotKey(IntPtr hWnd, int id, ModifierKeys fsModifiers, int vk);

    [DllImport("User32.dll", EntryPoint = "UnregisterHotKey", SetLastError = true)]
    public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

    /// <summary>
    /// Atoms are 16-bit, so GlobalAddAtom returns short; the methods below store it widened to int
    /// and cast it back to short for GlobalDeleteAtom.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "GlobalAddAtom", SetLastError = true)]
    public static extern short GlobalAddAtom(string lpString);

    [DllImport("kernel32.dll", EntryPoint = "GlobalFindAtom", SetLastError = true)]
    public static extern short GlobalFindAtom(string lpString);

    [DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
    public static extern short GlobalDeleteAtom(short nAtom);

    /// <summary>
    /// 已经注册的快捷键的列表
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, int> RegisteredHotkeys { get; set; } = new Dictionary<string, int>();

    /// <summary>
    /// 显示界面
    /// </summary>
    [XmlElement]
    public Mapkeys CallOut { get; set; } = new Mapkeys("CallOut", 0xFFFFFF);

    /// <summary>
    /// 复制链接
    /// </summary>
    [XmlElement]
    public Mapkeys CopyLink { get; set; } = new Mapkeys("CopyLink", 0xFFFFFF);

    /// <summary>
    /// 复制ID
    /// </summary>
    [XmlElement]
    public Mapkeys CopyId { get; set; } = new Mapkeys("CopyId", 0xFFFFFF);

    /// <summary>
    /// 快速粘贴
    /// </summary>
    [XmlElement]
    public Mapkeys Paste { get; set; } = new Mapkeys("Paste", 0xFFFFFF);

    /// <summary>
    /// 全屏切换
    /// </summary>
    [XmlElement]
    public Mapkeys FullScreenSwitch { get; set; } = new Mapkeys("FullScreenSwitch", KeyInterop.VirtualKeyFromKey(Key.F11));

    /// <summary>
    /// 打开教程
    /// </summary>
    [XmlElement]
    public Mapkeys Tutorial { get; set; } = new Mapkeys("Tutorial", KeyInterop.VirtualKeyFromKey(Key.F1));

    /// <summary>
    /// 模特上一页
    /// </summary>
    [XmlElement]
    public Mapkeys ModelPageUp { get; set; } = new Mapkeys("ModelPageUp", KeyInterop.VirtualKeyFromKey(Key.OemMinus));

    /// <summary>
    /// 模特下一页
    /// </summary>
    [XmlElement]
    public Mapkeys ModelPageDown { get; set; } = new Mapkeys("ModelPageDown", KeyInterop.VirtualKeyFromKey(Key.OemPlus));

    /// <summary>
    /// 模特目录鼠标在视图
    /// </summary>
    [XmlElement]
    public Mapkeys ModelPageSwitchOnView { get; set; } = new Mapkeys("ModelPageSwitchOnView", KeyInterop.VirtualKeyFromKey(Key.T));

    /// <summary>
    /// 左视图
    /// </summary>
    [XmlElement]
    public Mapkeys SwitchLeftOnList { get; set; } = new Mapkeys("SwitchLeftOnList", KeyInterop.VirtualKeyFromKey(Key.Left));

    /// <summary>
    /// 右视图
    /// </summary>
    [XmlElement]
    public Mapkeys SwitchRightOnList { get; set; } = new Mapkeys("SwitchRightOnList", KeyInterop.VirtualKeyFromKey(Key.Right));

    /// <summary>
    /// 上视图
    /// </summary>
    [XmlElement]
    public Mapkeys SwitchUpOnList { get; set; } = new Mapkeys("SwitchUpOnList", KeyInterop.VirtualKeyFromKey(Key.Up));

    /// <summary>
    /// 下视图
    /// </summary>
    [XmlElement]
    public Mapkeys SwitchDownOnList { get; set; } = new Mapkeys("SwitchDownOnList", KeyInterop.VirtualKeyFromKey(Key.Down));

    /// <summary>
    /// 鼠标在视图上的搜索，修饰焦点
    /// </summary>
    [XmlElement]
    public Mapkeys SearchOnMouseFocus { get; set; } = new Mapkeys("SearchOnMouseFocus", KeyInterop.VirtualKeyFromKey(Key.F));

    /// <summary>
    /// 新分类
    /// </summary>
    [XmlElement]
    public Mapkeys NewClassification { get; set; } = new Mapkeys("NewClassification", KeyInterop.VirtualKeyFromKey(Key.N));

    /// <summary>
    /// 删除图片所在的分类
    /// </summary>
    [XmlElement]
    public Mapkeys DeleteOnMouseFocus { get; set; } = new Mapkeys("DeleteOnMouseFocus", KeyInterop.VirtualKeyFromKey(Key.Delete));

    /// <summary>
    /// 鼠标在视图上的重命名
    /// </summary>
    [XmlElement]
    public Mapkeys RenameOnMouseFocus { get; set; } = new Mapkeys("RenameOnMouseFocus", KeyInterop.VirtualKeyFromKey(Key.F2));

    /// <summary>
    /// 分类上移
    /// </summary>
    [XmlElement]
    public Mapkeys ClassificationMoveUp { get; set; } = new Mapkeys("ClassificationMoveUp", KeyInterop.VirtualKeyFromKey(Key.PageUp));

    /// <summary>
    /// 分类下移
    /// </summary>
    [XmlElement]
    public Mapkeys ClassificationMoveDown { get; set; } = new Mapkeys("ClassificationMoveDown", KeyInterop.VirtualKeyFromKey(Key.PageDown));

    /// <summary>
    /// 新增标签
    /// </summary>
    [XmlElement]
    public Mapkeys AddedTags { get; set; } = new Mapkeys("AddedTags", KeyInterop.VirtualKeyFromKey(Key.Z));

    /// <summary>
    /// 关闭窗口
    /// </summary>
    [XmlElement]
    public Mapkeys CloseWindow { get; set; } = new Mapkeys("CloseWindow", KeyInterop.VirtualKeyFromKey(Key.Escape));

    /// <summary>
    /// 刷新页面
    /// </summary>
    [XmlElement]
    public Mapkeys RefreshPage { get; set; } = new Mapkeys("RefreshPage", 0x00052);

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
        return base.OnActivateAsync(cancellationToken);
    }

    /// <summary>
    /// 恢复默认
    /// </summary>
    public void Defaults()
    {
        // Each VirtualKey is reset in place rather than replacing the Mapkeys objects, so holders
        // of those objects see the new values; nothing is registered or unregistered here, so
        // system hotkeys keep their old keys until each name is passed to RegisteredHotkey.
        ModelPageUp.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.OemMinus);
        ModelPageDown.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.OemPlus);
        ModelPageSwitchOnView.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.T);
        SwitchLeftOnList.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Left);
        SwitchRightOnList.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Right);
        SwitchUpOnList.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Up);
        SwitchDownOnList.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Down);
        SearchOnMouseFocus.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.F);
        NewClassification.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.N);
        DeleteOnMouseFocus.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Delete);
        RenameOnMouseFocus.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.F2);
        ClassificationMoveUp.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.PageUp);
        ClassificationMoveDown.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.PageDown);
        AddedTags.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Z);
        CloseWindow.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.Escape);
        CallOut.VirtualKey = 65100;
        CopyLink.VirtualKey = 65100;
        CopyId.VirtualKey = 65100;
        Paste.VirtualKey = 65100;
        FullScreenSwitch.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.F11);
        Tutorial.VirtualKey = KeyInterop.VirtualKeyFromKey(Key.F1);
        RefreshPage.VirtualKey = 0x00052;
        // The page's boxes read the keys again.
        Refresh();
    }

    /// <summary>
    /// 快捷键按下
    /// </summary>
    public void KeyDown(KeyEventArgs args, string propertyName, Mapkeys k)
    {
        // A press of a modifier key alone returns without storing anything, so holding Ctrl and
        // then pressing F stores the combined value only once F arrives, with Keyboard.Modifiers
        // giving the modifiers held at that moment.
        if ((args.Key == Key.LeftCtrl) || (args.Key == Key.RightCtrl) || (args.Key == Key.LeftAlt)
                       || (args.Key == Key.RightAlt) || (args.Key == Key.LeftShift) || (args.Key == Key.RightShift)
                       || (args.Key == Key.LWin) || (args.Key == Key.RWin))

            return;
        // Packs the shortcut as modifiers in the high 16 bits and the Win32 virtual key in the low 16.
        // For example, Ctrl (2) with F (VK 0x46) gives 0x20046.
        k.VirtualKey = ((int)Keyboard.Modifiers << 16) | KeyInterop.VirtualKeyFromKey(args.Key);
        // Mapkeys raises no change notice when VirtualKey is set, so the caller passes the bound
        // property's name and the notice is raised here for it.
        NotifyOfPropertyChange(propertyName);
    }

    /// <summary>
    /// 输入框的按键事件
    /// 按住alt 执行不到keydown 中
    /// </summary>
    public void Input(TextCompositionEventArgs args, TextBox current)
    {
        // With ignoreCase, typed "a" parses as Key.A and the box gets its enum number 44, not a
        // Win32 key code; digit text parses as a number and is written back unchanged, and other
        // text leaves the box as it was.
        if (Enum.TryParse(args.Text, true, out Key TextBoxKeyDown))
            current.Text = ((int)TextBoxKeyDown).ToString();
    }

    public void VoidInput(TextCompositionEventArgs args)
    {
        // Marking the composition handled keeps typed characters from reaching the box.
        args.Handled = true;
    }


    /// <summary>
    /// 窗口消息处理
    /// </summary>
    public void WindowProc(IntPtr wParam)
    {
        // The modifier flags are read through the KeyModifiers mask and the key from the high
        // word; for example, a high word of 0x46 becomes Key.F and, with no modifier flag set, is
        // sent as "F".
        var wParam16 = wParam.ToInt32();
        // Masking to the Alt, Ctrl, Shift and WindowsKey flags keeps any other bits from counting
        // as a modifier.
        KeyModifiers gange = (KeyModifiers)wParam16 & (KeyModifiers.Alt | KeyModifiers.Ctrl | KeyModifiers.Shift | KeyModifiers.WindowsKey);
        // The high word holds the Win32 virtual key, turned back into a WPF Key.
        Key key = KeyInterop.KeyFromVirtualKey((wParam16 >> 16) & 0xFFFF);
        // Only presses with none of these modifiers reach ShortcutKeyEvent; a combination such as
        // Ctrl+F ends here without a call.
        if (gange == KeyModifiers.None)
        {
            GlobalInfo.Context.ShortcutKeyEvent(key.ToString());
        }
    }

    /// <summary>
    /// init hotkey 
    /// </summary>
    private void RegisteredHotkeyS(string hotkeyName, Mapkeys mapkey)
    {
        // A stored value of zero (Key.None) means no shortcut, so no atom is made and nothing is
        // registered.
        if (mapkey.VirtualKey == (int)Key.None)
        {
            return;
        }

        // Hotkey messages are tied to the main window's handle, so Application.Current.MainWindow
        // must exist before this runs.
        var hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
        // The atom is stored before RegisterHotKey, so the name stays in RegisteredHotkeys even
        // when registration fails.
        RegisteredHotkeys[hotkeyName] = GlobalAddAtom(hotkeyName);

        // The high 16 bits become WPF ModifierKeys, whose Alt, Control, Shift and Windows values
        // match the flags RegisterHotKey takes, and the low 16 bits are the Win32 key code.
        if (!RegisterHotKey(hwnd, RegisteredHotkeys[hotkeyName], mapkey.ModifierKeys, mapkey.VirtualKey & 0xFFFF))
        {
            // A failure, such as a combination already held elsewhere, is only written to debug
            // output and the caller isn't told.
            Debug.WriteLine(hotkeyName + ": " + Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    /// init all hotkey
    /// </summary>
    public void InitializationAllHotKey()
    {
        // Registers these sixteen names in this order; CallOut, CopyLink, CopyId, Paste,
        // FullScreenSwitch and Tutorial are not registered here.
        RegisteredHotkeyS("ModelPageUp", ModelPageUp);
        RegisteredHotkeyS("ModelPageDown", ModelPageDown);
        RegisteredHotkeyS("ModelPageSwitchOnView", ModelPageSwitchOnView);
        RegisteredHotkeyS("SwitchLeftOnList", SwitchLeftOnList);
        RegisteredHotkeyS("SwitchRightOnList", SwitchRightOnList);
        RegisteredHotkeyS("SwitchUpOnList", SwitchUpOnList);
        RegisteredHotkeyS("SwitchDownOnList", SwitchDownOnList);
        RegisteredHotkeyS("SearchOnMouseFocus", SearchOnMouseFocus);
        RegisteredHotkeyS("NewClassification", NewClassification);
        RegisteredHotkeyS("DeleteOnMouseFocus", DeleteOnMouseFocus);
        RegisteredHotkeyS("RenameOnMouseFocus", RenameOnMouseFocus);
        RegisteredHotkeyS("ClassificationMoveUp", ClassificationMoveUp);
        RegisteredHotkeyS("ClassificationMoveDown", ClassificationMoveDown);
        RegisteredHotkeyS("AddedTags", AddedTags);
        RegisteredHotkeyS("CloseWindow", CloseWindow);
        RegisteredHotkeyS("RefreshPage", RefreshPage);

    }

    /// <summary>
    /// 注册新的快捷键
    /// </summary>
    public void RegisteredHotkey(string hotkeyName, Mapkeys mapkey)
    {
        var hwnd = new WindowInteropHelper(Application.Current.MainWindow).Handle;
        // An earlier registration for the name is undone first, with its atom deleted and entry
        // removed, so a changed shortcut replaces the old one instead of adding a second.
        if (RegisteredHotkeys.ContainsKey(hotkeyName))
        {
            UnregisterHotKey(hwnd, RegisteredHotkeys[hotkeyName]);
            GlobalDeleteAtom((short)RegisteredHotkeys[hotkeyName]);
            RegisteredHotkeys.Remove(hotkeyName);
        }

        // Checked after the removal, so setting a shortcut to zero clears it: the old hotkey is
        // gone and no new one is made.
        if (mapkey.VirtualKey == (int)Key.None)
        {
            return;
        }

        // Same steps as RegisteredHotkeyS: a fresh atom as the id, then RegisterHotKey with the
        // high 16 bits as modifiers and the low 16 as the key.
        RegisteredHotkeys[hotkeyName] = GlobalAddAtom(hotkeyName);
        if (!RegisterHotKey(hwnd, RegisteredHotkeys[hotkeyName], mapkey.ModifierKeys, mapkey.VirtualKey & 0xFFFF))
        {
            Debug.WriteLine(hotkeyName + ": " + Marshal.GetLastWin32Error());
        }
    }

    /// <summary>
    ///解除注册过的快捷键
    /// </summary>
    public void DeregistrationHotkey(string hotkeyName, IntPtr hwnd)
    {
        // hwnd comes from the caller and must be the window the hotkey was registered on (the main
        // window in the methods above), or UnregisterHotKey fails; a name not in RegisteredHotkeys
        // is ignored.
        if (RegisteredHotkeys.ContainsKey(hotkeyName))
        {
            UnregisterHotKey(hwnd, RegisteredHotkeys[hotkeyName]);
            GlobalDeleteAtom((short)RegisteredHotkeys[hotkeyName]);
            RegisteredHotkeys.Remove(hotkeyName);
        }
    }


}
