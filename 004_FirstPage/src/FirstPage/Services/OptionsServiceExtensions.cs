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
}
