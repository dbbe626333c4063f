/*
 * Checks for and applies updates to the framework and its plugins, either on an explicit check or
 * from strings pushed by a worker process. Framework checks and forced pushes go to
 * DownloadAndInstall, which runs on a background task guarded by the Downoading flag. That task
 * downloads and unzips the package, runs an optional "before" command and then opens the
 * new-version dialog. Plugin checks compare the server's version_name with the cached Plugins
 * list, which the constructor loads from the SysPlugins config, and write changes back through
 * SaveVersionsData. The upgrade-result callbacks look up entries in PrepPluginVersions by version
 * id, so that list must be set before they are called.
 */
using Dragablz;
using SyviLix.ViewModels.Upgrade;
using PelneZa;
using PelneZa.ApiService;
using PelneZa.Helpers;
using PelneZa.Models.Api;
using static PelneZa.Setting;
using PelneZa.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace SyviLix.Implements
{
    /// <summary>
    /// 服务模块-软件增量热修复
    /// </summary>
    public partial class UpgradeService : IUpgradeService
    {
        /// <summary>
        /// Set while a DownloadAndInstall run is in progress, so a second request shows a warning
        /// and returns instead of starting a parallel download. It is reset at the end of the
        /// background task and also inside CheckCanInstall.
        /// </summary>
        private bool Downoading { get; set; }
        public List<PluginData> PrepPluginVersions { get; set; }
        public List<PluginInfo> Plugins { get; set; }
        public XmlConfigUtil Config { get; set; }

        public UpgradeService()
        {
            this.Config = new XmlConfigUtil();
            // Loaded once at construction. Every later version comparison and save works on this
            // in-memory list, not on a fresh read of the config.
            this.Plugins = this.Config.LoadConfig<List<PluginInfo>>(Constant.SysPlugins);
            this.Downoading = false;
        }

        #region  public - 检查更新

        public void CheckUpdateForFramework()
        {
            var data = GetFrameworkDataFromApi();
            // No answer: nothing to list or install.
            if (data == null)
                return;
            // The options page 检查更新 lists what the server answered.
            GlobalInfo.FrameworVersion = data;
            // push is false here, marking a normal check rather than a server-forced update. The
            // flag reaches the dialog through its parameter bag.
            this.DownloadAndInstall(data, false);
        }

        public async Task<bool> CheckUpdateForPlugin(PluginInfo app)
        {
            PluginData _plugin = await GetPluginDataFromApi(app); //从api获取插件

            // An empty cache means no plugin has been recorded yet, so the server's version is
            // adopted as current without prompting. Otherwise the cached entry is compared and the
            // user may be asked.
            if (this.Plugins.Count == 0)
            {
                // 更新 
                app.Version = _plugin.version_name;
                app.AutoUpgrade = true;  // 默认升级
                app.DelOldVersion = true; // 默认删除老版本
                this.Plugins.Add(app);
                this.SaveVersionsData();
            }
            else
            {
                // ComparePluginVersion is async void and is not awaited, so this method returns
                // true before any prompt is answered or any install starts.
                this.ComparePluginVersion(_plugin);
            }

            return true;
        }
        #endregion

        #region  下载中

        private void DownloadAndInstall(FrameworkData result, bool push = false)
        {
            if (this.Downoading)
            {
                MessageBox.Show(
                    "正在检查更新中，请稍后重试",
                    "提示",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning
                );

                return;
            }

            this.Downoading = true;

            // The lambda is async, so the Task object completes at its first await. Downoading is
            // reset only when the lambda body reaches its last line.
            new Task(async () =>
            {
                // Only CanInstall "1" proceeds. Every other value falls through to the reset of
                // Downoading at the end.
                if (this.CheckCanInstall(result))
                {
                    // 封装数据包
                    Dictionary<string, object> _params = new Dictionary<string, object>();
                    // _params is the bag handed to the dialog. It holds result, push and
                    // isInstall, which starts false and becomes true only after a successful
                    // download.
                    _params.Add("result", result);
                    _params.Add("push", push);

                    NewVersionViewModel _vm = new NewVersionViewModel(); // 新版弹框
                    await _vm.BusyAction("请稍后...", async () =>
                    {
                        _params.Add("isInstall", false);

                        // 下载资源
                        if (InstallerPackageSaveService.FileAlreadyExists(result.PackagePath))
                        {
                            // A 204 from this probe leaves isInstall false, so nothing is unzipped
                            // and no dialog opens. Any other code triggers a download to the
                            // package's local path.
                            int code = XLTestUtil.DownloaderTest(result.PackagePath.Url);
                            if (code == 204)
                            {
                            }
                            else
                            {
                                try
                                {
                                    await _vm.ShowMessageAsync("提示", "正在下载文件，请稍后...");
                                    // Sets the process-wide ServicePointManager protocols to
                                    // include TLS 1.2 alongside older ones before the download
                                    // call.
                                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Ssl3; // 安全设置
                                    if (!FileUtil.DownloadFile(result.PackagePath.Url, result.PackagePath.LocalPath))
                                    {
                                        await _vm.ShowMessageAsync("文件下载失败", "请稍后重试或者联系开发人员");
                                    }
                                    else
                                        _params["isInstall"] = true;
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }

                        // Requiring both the flag and a second existence check keeps a skipped or
                        // failed download from reaching the unzip step.
                        if (((bool)_params["isInstall"]) && InstallerPackageSaveService.FileAlreadyExists(result.PackagePath))
                        {
                            // 解压
                            await FileExtractor.UnZipAsync(new FileInfo(result.PackagePath.LocalPath), new DirectoryInfo(result.ZipTempPath));

                            // 执行命令配置
                            if (result.CommandKeyMaps != null && result.CommandKeyMaps.Count > 0)
                            {

                                // The "before" command is awaited, so it finishes before the
                                // dialog opens. Its output is read but does not change the flow.
                                if (result.CommandKeyMaps.ContainsKey("before"))
                                {
                                    // 预执行此命令 这里是阻塞的
                                    if (!string.IsNullOrWhiteSpace(await AppFileProcessUtil.CmdOpen(result.CommandKeyMaps["before"].ToString())))
                                    {

                                    }
                                }
                            }
                        }
                    });

                    // The dialog opens only when the package was downloaded during this run.
                    if ((bool)_params["isInstall"])
                    {
                        // 打开弹框
                        var dialogResult = new CommonDialog().ShowDialog(
                            _vm,
                            new SessionDialogHandler(),
                            (object sender, DialogOpenedEventArgs eventArgs) =>
                            {
                                // Each handler clears itself on the dialog host after its first
                                // call, so it does not fire again for later dialogs on the same
                                // host.
                                eventArgs.Session.UpdateContent(_vm);
                                eventArgs.Session.DialogHost.DialogOpenedEventHandler = null;
                            },
                            (object sender, DialogClosingEventArgs eventArgs) =>
                            {
                                eventArgs.Session.DialogHost.DialogClosingEventHandler = null;
                            },
                            _params
                        );
                    }
                }

                this.Downoading = false;
            }).Start();
        }

        /// <summary>
        /// Maps the server's CanInstall code. "0" restarts the app and returns false, and "1"
        /// returns true. "2", any other value or a blank one also returns false.
        /// </summary>
        private bool CheckCanInstall(FrameworkData data)
        {
            // 判断 是否升级
            if (!string.IsNullOrWhiteSpace(data.CanInstall))
            {
                switch (data.CanInstall)
                {
                    case "0":
                        Process.RestartApp();

                        this.Downoading = false;
                        break;
                    case "1":
                        this.Downoading = false;
                        return true;

                    case "2":

                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the cached plugin whose AppId matches the server's, converted with
        /// Convert.ToInt32. The cache changes only when the prompt returns true, so any other
        /// answer leaves the cached version as it was.
        /// </summary>
        private async void ComparePluginVersion(PluginData result)
        {
            // 遍历 判断
            var app = this.Plugins.Find(p => p.AppId == Convert.ToInt32(result.AppId));
            if (app.Version != result.version_name)
            {
                // 版本不等 更新
                NewVersionViewModel _vm = new NewVersionViewModel(); // 新版弹框
                var confirmed = await _vm.ShowMessageAsync("新版本可用", "版本号" + result.version_name + "可用，您想现在就安装吗？", "", "更新");
                if (confirmed == true)
                {
                    // 同意升级了
                    this.DownloadAndInstall(result.Updater.FrameworkData, false);

                    // 更新缓存
                    app.Version = result.version_name;
                    app.AutoUpgrade = true;  // 默认升级
                    app.DelOldVersion = true; // 默认删除老版本
                    this.SaveVersionsData();
                }
                else if (confirmed == false)
                {
                    return;
                }
            }
        }
        #endregion

        #region  worker 守护进程消息推送

        // 推送终端更新
        public void PushUpdateForFramework(string data)
        {
            // Only "exit" and "force" act; any other non-blank string is ignored.
            if (string.IsNullOrWhiteSpace(data)) return;
            // 终端退出
            if ("exit".Equals(data))
            {
                // 直接退出
                App.ActivityManager.MainWindowViewModel.TryCloseAsync();
            }
            else if ("force".Equals(data))
            {
                // 强制升级
                FrameworkData fdata = GetFrameworkDataFromApi();
                // push is true, so the dialog receives a flag marking the update as forced by the
                // server.
                this.DownloadAndInstall(fdata, true);
            }
        }

        // 推送插件更新
        public void PushUpdateForPlugin(string data)
        {
            if (string.IsNullOrWhiteSpace(data)) return;
            // 插件退出
            PluginData pdata = JsonConvert.DeserializeObject<PluginData>(data);
            // 判断本地是否存在
            var plugin = this.Plugins.Find(p => p.AppId == Convert.ToInt32(pdata.AppId));
            // Pushes for plugins missing from the local cache are dropped.
            if (plugin == null)
            {
                return;
            }
            // ForceUpdate selects the action. "exit" stops the plugin and restarts it when
            // AutoStart is 1, and "force" runs the installer path with the plugin's package.
            // Anything else asks the server to update the plugin.
            if ("exit".Equals(pdata.ForceUpdate))
            {
                // 直接退出
                IdentifyService.ExitByA3(plugin.Key); // 插件退出
                if (plugin.AutoStart == 1)
                {
                    Process.StartApp(plugin.RunExe, plugin.Key + " A1");
                }
            }
            else if ("force".Equals(pdata.ForceUpdate))
            {
                // 强制升级
                this.DownloadAndInstall(pdata.Updater.FrameworkData, true);
            }
            else
            {
                // 常规更新
                // 插件更新
                WafClient _client = new WafClient();
                ApiPluginService _service = new ApiPluginService(_client);
                // Only a successful server result changes the cached version, which is then
                // written straight to config.
                Result result = _service.UpdatePlugin(plugin.Key);
                // 通知插件更新版本
                if (result.IsOk)
                {
                    plugin.Version = pdata.version_name;
                    // 保存缓存
                    Config.SaveConfig(PelneZa.Setting.Constant.SysPlugins, Plugins);
                }
            }
        }

        // 插件升级结果通知
        public void UpgradedForPlugin(int versionid)
        {
            // PrepPluginVersions maps the version id back to an AppId. The plugin is then looked
            // up in App.ActivityManager.Plugins rather than this service's cache, and the server
            // is told the upgrade finished.
            var data = this.PrepPluginVersions.Find(p => p.version_id == versionid);
            if (data == null) return;
            var plugin = App.ActivityManager.Plugins.Find(p => p.AppId == Convert.ToInt32(data.AppId));
            if (plugin != null)
            {
                WafClient _client = new WafClient();
                ApiPluginService _service = new ApiPluginService(_client);
                Result result = _service.UpdateUpgradedPlugin(plugin.Key, versionid);
            }
        }
        /// <summary>
        /// Same lookup as UpgradedForPlugin, but after a failed upgrade it asks the server to
        /// restore the plugin.
        /// </summary>
        public void UpgradedExceptionForPlugin(int versionid)
        {
            var data = this.PrepPluginVersions.Find(p => p.version_id == versionid);
            if (data == null) return;
            var plugin = App.ActivityManager.Plugins.Find(p => p.AppId == Convert.ToInt32(data.AppId));
            if (plugin != null)
            {
                WafClient _client = new WafClient();
                ApiPluginService _service = new ApiPluginService(_client);
                Result result = _service.RestorePlugin(plugin.Key);
            }
        }
        #endregion


        // 保存插件升级信息
        public void SaveVersionsData()
        {
            try
            {
                Config.SaveConfig(Constant.SysPlugins, Plugins);
            }
            catch (Exception ex)
            {
                // Save errors are logged at debug level and swallowed, so callers carry on with
                // the in-memory list even when the file was not written.
                GlobalInfo.Log.Debug(ex.Message);
            }
        }
    }
}
