using PelneZa;
using System.Collections.Generic;

namespace FirstPage
{
    /// <summary>
    /// The client's home window as the detail page sees it. This version has no home window with
    /// tag filters, so HomeWindow is null and callers skip setting them.
    /// </summary>
    public static class OptionsServiceExtensions
    {
        extension(IOptionsService options)
        {
            public HomeWindowInfo HomeWindow => null;

            /// <summary>
            /// This version keeps no "more menu" shortcut among its options, so MoreMenuShow is
            /// unset (0xFFFFFF, as the shortcut settings mark an unset key) and no key matches it.
            /// </summary>
            public OptionsConfiguration Configuration => new OptionsConfiguration();
        }
    }

    public class HomeWindowInfo
    {
        public HomeFilterInfo HomeViewModel { get; } = new HomeFilterInfo();
    }

    public class HomeFilterInfo
    {
        public List<string> Filters { get; set; }
    }

    public class OptionsConfiguration
    {
        public ShortcutSetting MoreMenuShow { get; } = new ShortcutSetting();
    }

    public class ShortcutSetting
    {
        public int ShortcutKey { get; set; } = 0xFFFFFF;
    }
}
