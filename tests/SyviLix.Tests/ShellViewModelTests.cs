using Caliburn.Micro;
using PelneZa;
using SyviLix.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    /// <summary>
    /// A module root as the modules write it: an IApp whose constructor takes an argument.
    /// </summary>
    [LiuYunKuMetadata(AppType.HomePage)]
    public class FakeModuleRoot : IApp
    {
        public FakeModuleRoot(string searchInfo)
        {
        }

        public AppType AppType { get; set; }
    }

    public class ShellViewModelTests
    {
        [Fact]
        public async Task ShellShowsEachInstalledModuleRootByAppType()
        {
            // This test assembly stands in for the FirstPage and OnlineManagement modules.
            var me = typeof(FakeModuleRoot).Assembly.Location;
            foreach (var name in new[] { "FirstPage", "OnlineManagement" })
            {
                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", name);
                Directory.CreateDirectory(dir);
                File.Copy(me, Path.Combine(dir, name + ".dll"), true);
            }

            var shell = new ShellViewModel();
            await ScreenExtensions.TryActivateAsync(shell);

            var sections = shell.Items.Cast<IApp>().ToList();
            Assert.All(sections, s => Assert.Equal(typeof(FakeModuleRoot).FullName, s.GetType().FullName));
            Assert.Equal(new[] { AppType.HomePage, AppType.OnlineModel, AppType.OnlineSU, AppType.OnlineMt, AppType.OnlineImg, AppType.OnlineLight2, AppType.OnlineLight },
                sections.Select(s => s.AppType).ToArray());
            Assert.Same(sections[0], shell.ActiveItem);
        }
    }
}
