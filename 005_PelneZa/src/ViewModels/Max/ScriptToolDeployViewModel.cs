/*
 * Deploys a script tool into Max installations and then shuts the application down. LoadData fills
 * Items from GlobalData.DefaultMaxInfo, and FindCustomer appends a folder that the launcher
 * recognises as Max. Install works in the background: it searches the download folder for the file
 * named ScriptUpdate.ScriptName, hands it to FileExtend.ExecuteFile with a versioned target path,
 * deletes the folder that held it, and calls InstallInstance. InstallInstance is also called by
 * UpdateMaxToolScript; it runs the .ms script in every known installation and returns the ones
 * where that worked. If any did, GlobalData.DefaultMaxInfo is replaced with them, the launcher is
 * closed and the application exits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa.Views.Max;
using MahApps.Metro.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using KuWService;
using WebHandle.KuMax;
using RalriLia;
using System.Windows.Controls;
using WebHandle;
using KuWeb.WebAPI;
using Ookii.Dialogs.Wpf;

namespace PelneZa.ViewModels.Max
{
    /// <summary>
    /// 脚本工具部署视图模型.
    /// </summary>
    public class ScriptToolDeployViewModel : ScreenEx
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        public ScriptToolDeployViewModel()
        {
            this.DisplayName = LanguageManager.GetValue("System.ScriptDisplayName");
        }

        /// <summary>
        /// 脚本名称.
        /// </summary>
        public const string ScriptName = "RalriLiaShowScriptTool.mse";

        /// <summary>
        /// Filled by LoadData; FindCustomer adds to it.
        /// </summary>
        private ObservableCollection<MaxPathInfo> _items;

        /// <summary>
        /// 集合.
        /// </summary>
        public ObservableCollection<MaxPathInfo> Items
        {
            get { return this._items; }
            set { SetAndNotify(ref this._items, value); }
        }

        /// <summary>
        /// 加载数据.
        /// </summary>
        public override void LoadData()
        {
            // The list starts with the installations the script tool is already deployed to.
            this.Items = new ObservableCollection<MaxPathInfo>(GlobalData.DefaultMaxInfo);
        }

        /// <summary>
        /// 查找路径.
        /// </summary>
        public void FindCustomer()
        {
            var dialog = new VistaFolderBrowserDialog() { Description = LanguageManager.GetValue("System.ScriptDisplayName"), ShowNewFolderButton = true };
            // ShowDialog returns a nullable bool, so both false and null (a cancelled dialog)
            // leave Items unchanged.
            if (dialog.ShowDialog() != true)
                return;
            var s = dialog.SelectedPath;
            // No duplicate check is made, so choosing the same folder twice adds two entries.
            if (Launcher.Instance.Is3dMax(s, out var version))
            {
                this.Items.Add(new MaxPathInfo()
                {
                    MaxPath = s,
                    MaxVersion = version
                });
            }
            else
            {
                // A folder that is not recognised only produces a warning, and Items is not
                // changed.
                MessageBoxHelper.MessageBox2(MessageBoxModel.Warning(LanguageManager.GetValue("System.No3DMAXPath")));
            }

        }

        /// <summary>
        /// 安装.
        /// </summary>
        /// <param name="info">路径信息.</param>
        public void Install(MaxPathInfo info)
        {
            // Because the lambda is async, the Task finishes at its first await rather than when
            // the work ends; nothing waits on it, so the deployment continues on its own.
            Task task = new Task(async () =>
            {
                await Task.Delay(100);
                var version = info.MaxVersion;
                var path = Path.Combine(info.MaxPath, "Scripts");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                // The file name is prefixed with the version, so a version of "2020" gives
                // "2020RalriLiaShowScriptTool.mse".
                var originFilePath = Path.Combine(path, $"{version}{ScriptName}");
                // Before anything is downloaded there is no download folder; an empty one is searched.
                Directory.CreateDirectory(GlobalData.DefaultDownloadPath);
                // The callback receives the folder where the update file was found, and it runs
                // only if a file was found; when none exists, IsInstalled stays false and
                // InstallInstance is not reached.
                GetFile(GlobalData.DefaultDownloadPath, originFilePath, async s =>
                {
                    try
                    {
                        // This deletes the whole folder that held the match; when the file sits
                        // directly in the download folder, the download folder itself is removed.
                        Directory.Delete(s, true);

                    }
                    catch (Exception e)
                    {

                        GlobalInfo.Log.Error(e);
                    }
                    finally
                    {
                        info.IsInstalled = true;
                        // InstallInstance blocks this background thread until every known
                        // installation has been tried.
                        var list = InstallInstance();
                        if (list.Count > 0)
                        {
                            // The global list is cleared and refilled with only the installations
                            // where the script ran, so installations that failed drop out of it.
                            GlobalData.DefaultMaxInfo.RemoveAll(p => true);
                            list.ForEach(t => GlobalData.DefaultMaxInfo.Add(t));
                            Launcher.Instance.Close();
                            Execute.OnUIThread(TryCloseManage);
                            await Task.Delay(100);
                            // This code runs on a pool thread, so Shutdown is handed to the UI
                            // thread after the launcher is closed and TryCloseManage has been
                            // queued.
                            Execute.OnUIThread(() => Application.Current.Shutdown());
                        }
                    }
                });
            });
            task.Start();
        }

        /// <summary>
        /// Starts one task for each entry in GlobalData.DefaultMaxInfo and waits for all of them.
        /// Unwrap makes each waited task cover the whole async body, including its 500 ms pause, so
        /// with at least one entry the call lasts at least that long. With an empty list it returns
        /// an empty list straight away.
        /// </summary>
        static List<MaxPathInfo> InstallInstance()
        {
            var result = new List<MaxPathInfo>();
            var tasks = new List<Task>();
            foreach (var item in GlobalData.DefaultMaxInfo)
            {
                var version = item.MaxVersion;
                var path = Path.Combine(item.MaxPath, "Scripts");
                // The Scripts folder is created on the calling thread before the task starts, so
                // the later copy has a target.
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                var originFilePath = Path.Combine(path, $"{version}{ScriptName}");
                tasks.Add(Task.Factory.StartNew(async () =>
                {
                    // The launcher data folder is copied into Scripts only when the versioned file
                    // is absent; installations that already have it are not copied to again.
                    if (!File.Exists(originFilePath))
                    {
                        Launcher.Instance.DataPath.CopyDirectory(path, null, null);
                    }
                    try
                    {
                        // Dropping the last four characters of "RalriLiaShowScriptTool.mse" and
                        // adding ".ms" gives "RalriLiaShowScriptTool.ms".
                        var script = Path.Combine(item.MaxPath, "Scripts", ScriptName.Substring(0, ScriptName.Length - 4) + ".ms");
                        using (MaxScriptSdkHelper max = new MaxScriptSdkHelper())
                        {
                            // An installation counts as successful only when Initialize returns
                            // true and the script runs without throwing; in any other case it is
                            // left out of the result.
                            if (max.Initialize(item.MaxPath))
                            {
                                max.ExecuteScript(File.ReadAllText(script));
                                // Several tasks can add to the shared List at once, so each add is
                                // locked.
                                lock (result)
                                    result.Add(item);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A missing .ms file or a failure while the script runs is logged here,
                        // and that installation is excluded.
                        GlobalInfo.Log.Error(e);
                    }
                    await Task.Delay(500);
                }).Unwrap());
            }
            Task.WaitAll(tasks.ToArray());
            return result;
        }

        /// <summary>
        /// Depth-first search for the file named ScriptUpdate.ScriptName, recursing into each
        /// subfolder as soon as it is met. The break only ends the loop for the current folder, and
        /// the parent folders keep looping, so matches in several folders each run ExecuteFile and
        /// the callback once.
        /// </summary>
        static void GetFile(string sourceRoot, string goalRoot, Action<string> action)
        {
            var list_2 = new DirectoryInfo(sourceRoot).GetFileSystemInfos();
            foreach (var info in list_2)
            {
                var path = "";
                if (Directory.Exists(info.FullName))
                {
                    path = info.FullName;
                    // Skips an entry whose full path is the same as the folder being searched.
                    if (Path.GetFullPath(path) == Path.GetFullPath(sourceRoot))
                        continue;
                    GlobalInfo.Log.Info(path);
                    GetFile(path, goalRoot, action);
                    continue;
                }
                if (info.Name != ScriptUpdate.ScriptName)
                    continue;
                path = info.FullName;
                FileExtend.ExecuteFile(path, goalRoot);
                // The callback is given the folder being searched at this level, which is the
                // folder that directly contains the match.
                action(sourceRoot);
                break;
            }
        }

        /// <summary>
        /// 显示.
        /// </summary>
        public static async void Show()
        {
            WindowHelper.Show<ScriptToolDeployViewModel, ScriptToolDeployView>(true, System.Windows.Controls.Dock.Bottom);
        }

        /// <summary>
        /// 更新Max工具脚本.
        /// </summary>
        public static void UpdateMaxToolScript()
        {
            // Runs the same replacement and shutdown sequence as Install's callback, but on the
            // caller's thread and without looking for a downloaded file; if nothing succeeds, the
            // application keeps running.
            var list = InstallInstance();
            if (list.Count > 0)
            {
                GlobalData.DefaultMaxInfo.RemoveAll(p => true);
                list.ForEach(t => GlobalData.DefaultMaxInfo.Add(t));
                Launcher.Instance.Close();
                TryCloseManage();
                // Shutdown is called from a continuation after a short pause, handed to the UI
                // thread.
                Task.Delay(100).ContinueWith((t) =>
                {
                    Execute.OnUIThread(() => Application.Current.Shutdown());
                });
            }
        }
    }
}
