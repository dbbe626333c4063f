using Panorama.Tests;
using PelneZa;
using PelneZa.Implements.Api;
using PelneZa.Models.Api;
using SyviLix.Implements;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class UpgradeServiceTests
    {
        /// <summary>
        /// Records the questions the upgrade asks and declines them.
        /// </summary>
        sealed class DecliningTip : IMgTip
        {
            public readonly List<string> Asked = new List<string>();

            public bool ShowDialog(string message, string title = "提示", string determineText = "确定", string cancelText = "取消", object owner = null)
            {
                Asked.Add(message);
                return false;
            }

            public void ShowBottomLeftTip(string message) { }
            public void ShowCenterTip(string message, object owner = null) { }
            public void ShowCenterTopTip(string message) { }
            public void ShowProgressBar(bool isShow) { }
            public void AddReplaceMsg(string key, string value) { }
            public Task<bool> EnsureLogin() => Task.FromResult(true);
            public void Dispose() { }
        }

        // The update address and the config file point at this test's server and a fresh file.
        static T With<T>(BackstageServer server, Func<DecliningTip, T> run)
        {
            string address = WebUrl.RyScriptUpdate, config = GlobalInfo.LYKConfigPath;
            var tip = GlobalInfo.Tip;
            try
            {
                WebUrl.RyScriptUpdate = server.Address + "/update_program/";
                GlobalInfo.LYKConfigPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                var declining = new DecliningTip();
                GlobalInfo.Tip = declining;
                return run(declining);
            }
            finally
            {
                WebUrl.RyScriptUpdate = address;
                GlobalInfo.LYKConfigPath = config;
                GlobalInfo.Tip = tip;
            }
        }

        [Fact]
        public void FirstPluginCheckKeepsTheServerVersion()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"version_name\":\"2.0.1\",\"AppId\":\"5\"}}"))
                With(server, tip =>
                {
                    new UpgradeService().CheckUpdateForPlugin(new PluginInfo { AppId = 5, Key = "Panorama" }).GetAwaiter().GetResult();
                    Assert.Equal("/update_program/", server.Path);
                    Assert.Equal("type=other&name=Panorama", server.Body);
                    var kept = Assert.Single(new UpgradeService().Plugins);
                    Assert.Equal("2.0.1", kept.Version);
                    Assert.True(kept.AutoUpgrade);
                    return 0;
                });
        }

        // Versions are compared by equality only: an equal one asks nothing, any other one offers the update.
        [Fact]
        public void EqualVersionAsksNothing()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"version_name\":\"2.0.1\",\"AppId\":\"5\"}}"))
                With(server, tip =>
                {
                    var service = new UpgradeService();
                    service.Plugins.Add(new PluginInfo { AppId = 5, Key = "Panorama", Version = "2.0.1" });
                    service.CheckUpdateForPlugin(service.Plugins[0]).GetAwaiter().GetResult();
                    Assert.Empty(tip.Asked);
                    return 0;
                });
        }

        [Fact]
        public void OtherVersionIsOfferedAndDeclinedKeepsTheInstalledOne()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"version_name\":\"2.0.1\",\"AppId\":\"5\"}}"))
                With(server, tip =>
                {
                    var service = new UpgradeService();
                    service.Plugins.Add(new PluginInfo { AppId = 5, Key = "Panorama", Version = "1.9.0" });
                    service.CheckUpdateForPlugin(service.Plugins[0]).GetAwaiter().GetResult();
                    Assert.Contains("2.0.1", Assert.Single(tip.Asked));
                    Assert.Equal("1.9.0", service.Plugins[0].Version);
                    return 0;
                });
        }

        // PushUpdateForFramework("force") installs what this returns; the push method itself also
        // names App and MessageBox (WPF), which Mono cannot load, so the test runs the part it reads.
        [Fact]
        public void ForcePushReadsTheFrameworkDataFromTheServer()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"version_name\":\"5.3.0\",\"CanInstall\":\"1\",\"PackagePath\":{\"Url\":\"http://127.0.0.1/p.zip\",\"LocalPath\":\"p.zip\"}}}"))
                With(server, tip =>
                {
                    var data = (FrameworkData)typeof(UpgradeService).GetMethod("GetFrameworkDataFromApi", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new UpgradeService(), null);
                    Assert.Equal("/update_program/", server.Path);
                    Assert.Equal("type=main&version_id=0", server.Body);
                    Assert.Equal("1", data.CanInstall);
                    Assert.Equal("http://127.0.0.1/p.zip", data.PackagePath.Url);
                    return 0;
                });
        }

        // The daemon names the plugin and its command in one JSON message; "exit" stops the plugin and
        // starts its program again when it starts by itself ("RunExe Key A1").
        [Fact]
        public void ExitPushRestartsTheAutoStartPlugin()
        {
            string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sh"), marker = script + ".ran";
            File.WriteAllText(script, "echo \"$1\" > '" + marker + "'\n");
            using (var server = new BackstageServer("{}"))
                With(server, tip =>
                {
                    var service = new UpgradeService();
                    service.Plugins.Add(new PluginInfo { AppId = 5, Key = script, AutoStart = 1, RunExe = "/bin/sh" });
                    service.PushUpdateForPlugin("{\"AppId\":\"5\",\"ForceUpdate\":\"exit\"}");
                    for (int i = 0; i < 50 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
                    Assert.True(File.Exists(marker));
                    return 0;
                });
            File.Delete(script);
            File.Delete(marker);
        }
    }
}
