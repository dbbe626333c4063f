using System;

namespace PelneZa.Options.ViewModels;

/// <summary>
/// 热键的修饰键（RegisterHotKey 的 MOD_ 值）
/// </summary>
[Flags]
public enum KeyModifiers
{
    None = 0,
    Alt = 1,
    Ctrl = 2,
    Shift = 4,
    WindowsKey = 8
}
