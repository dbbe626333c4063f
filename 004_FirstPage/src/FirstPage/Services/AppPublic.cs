using Caliburn.Micro;
using PelneZa;
using PelneZa.Models.Api;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace FirstPage
{
    /// <summary>
    /// The application handles the home page reaches; each one that PelneZa.GlobalInfo already holds
    /// is read from there.
    /// </summary>
    public static class AppPublic
    {
        static readonly List<Assembly> assemblies = new List<Assembly>();

        /// <summary>
        /// Assemblies the module hands to the shell for view lookup.
        /// </summary>
        public static IReadOnlyList<Assembly> Assemblies => assemblies;

        public static void AddAssemblies(IEnumerable<Assembly> items)
        {
            foreach (var item in items)
            {
                if (!assemblies.Contains(item))
                    assemblies.Add(item);
            }
        }

        public static List<PluginData> Plugins => GlobalInfo.PluginsVersion ?? new List<PluginData>();

        public static IEventAggregator EventAggregator => GlobalInfo.Aggregator;

        public static IWindowManager WindowManager => GlobalInfo.WindowManager;

        public static Window MainWindow => GlobalInfo.MainWindow;

        public static SoftwareMode SoftwareMode => GlobalInfo.SoftwareMode;

        /// <summary>
        /// True for the official site's build; false unless the host sets it.
        /// </summary>
        public static bool IsOfficialSite { get; set; }

        public static UserService UserService { get; } = new UserService();

        public static LoginService LoginService { get; } = new LoginService();

        public static SearchInfoService SearchInfoService { get; } = new SearchInfoService();
    }
}
