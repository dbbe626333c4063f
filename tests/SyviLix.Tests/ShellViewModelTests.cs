using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using SyviLix.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    /// <summary>
    /// A module root as the modules write it: an IApp whose constructor takes what to search.
    /// </summary>
    [LiuYunKuMetadata(AppType.HomePage)]
    public class FakeModuleRoot : IApp
    {
        public FakeModuleRoot(SearchResInfo searchInfo)
        {
            SearchInfo = searchInfo;
        }

        public SearchResInfo SearchInfo { get; }

        public AppType AppType { get; set; }
    }

    /// <summary>
    /// A local section as 006's root is: a ScreenEx that takes a search on activation (not
    /// public: xunit would read ScreenEx's WPF members).
    /// </summary>
    internal class FakeLocalSection : ScreenEx, IApp
    {
        public SearchResInfo Handed { get; private set; }

        public AppType AppType { get; set; }

        public override void ActivateViewRefreshData(SearchResInfo searchInfo) => Handed = searchInfo;
    }

    public class ShellViewModelTests
    {
        static async Task<ShellViewModel> OpenShell()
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
            return shell;
        }

        [Fact]
        public async Task ShellShowsEachInstalledModuleRootByAppType()
        {
            var shell = await OpenShell();
            var sections = shell.Items.Cast<IApp>().ToList();
            Assert.All(sections, s => Assert.Equal(typeof(FakeModuleRoot).FullName, s.GetType().FullName));
            Assert.Equal(new[] { AppType.HomePage, AppType.OnlineModel, AppType.OnlineSU, AppType.OnlineMt, AppType.OnlineImg, AppType.OnlineLight2, AppType.OnlineLight },
                sections.Select(s => s.AppType).ToArray());
            Assert.Same(sections[0], shell.ActiveItem);
            Assert.Equal(DataType.SU, ((FakeModuleRoot)sections[2]).SearchInfo.res_type);
        }

        [Fact]
        public async Task ShellBringsForwardTheSectionAModuleAsksFor()
        {
            var shell = await OpenShell();
            var result = GlobalInfo.Service.Invoke("【MENU】SCREEN", (object)AppType.OnlineMt);
            Assert.Equal(AppType.OnlineMt, ((IApp)result.Data).AppType);
            Assert.Same(result.Data, shell.ActiveItem);
        }

        [Fact]
        public async Task HomePagePickWithoutASectionGoesToTheOnlineSectionOfItsResourceType()
        {
            var shell = await OpenShell();
            var result = GlobalInfo.Service.Invoke("ShowUserInfoSelect", AppType.MainModule, new SearchResInfo(DataType.SU));
            Assert.True(result.IsOk);
            Assert.Equal(AppType.OnlineSU, ((IApp)result.Data).AppType);
            Assert.Same(result.Data, shell.ActiveItem);
        }

        [Fact]
        public async Task LocalPageRequestHandsTheSectionItsPageType()
        {
            var shell = await OpenShell();
            var local = new FakeLocalSection { AppType = AppType.LocalModel };
            GlobalInfo.Service.Invoke("ShowMainView", local);
            // As 006's detail page asks for the large page of its resource type.
            var result = GlobalInfo.Service.Invoke("SetLocalPageType", DataType.Model, PelneZa.Enums.LocalPageType.Large, null, null);
            Assert.Same(local, result.Data);
            Assert.Same(local, shell.ActiveItem);
            // The search waits for the section's view (ShellView attaches it on showing the
            // section), since the section starts when its view loads.
            Assert.Null(local.Handed);
            ((IViewAware)local).AttachView(new object(), null);
            Assert.Equal(DataType.Model, local.Handed.res_type);
            Assert.Equal(PelneZa.Enums.LocalPageType.Large, local.Handed.LocalPageType);
        }

        [Fact]
        public async Task RenderSeatChangeOpensTheHomePageRecharge()
        {
            await OpenShell();
            object asked = null;
            GlobalInfo.Service.Register(new Service("ShowRecharge", p => { asked = p; }));
            GlobalInfo.Service.Invoke("Dispatcher", "ShowSeatChange", null, new System.Collections.Generic.Dictionary<string, object> { { "price", 0 } });
            Assert.Equal(Tuple.Create(PelneZa.Enums.RechargeTypeEnum.Common, PelneZa.Enums.RechargePageEnum.Normal), asked);
        }
    }
}
