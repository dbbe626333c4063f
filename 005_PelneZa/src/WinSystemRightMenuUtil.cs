/*
 * Registers and removes Windows Explorer right-click menus that run generated VBScript files, then
 * handles the file paths those scripts pass back to the program. RecordStartupArgs turns incoming
 * arguments into queued entries in SaveParams under NewFileLock. IsNeedSendMsgToNormeno or
 * HandleMsg later drain that queue, opening single or batch preview-add windows or a related-asset
 * window on the UI dispatcher. The program must be initialised first: WinSaveUtil.initFinished is
 * awaited before any queued work runs. Queued items are deferred while WinSaveUtil.TempClosingWins
 * is not empty, and ZeroInputReady brackets each piece of work.
 */
using LYKDBAccess.DBAccess;
using NORMENOInterface;
using NORMENOSharp;
using NORMENOUtil;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using UtfUnknown;

namespace PelneZa
{
    public abstract partial class WinSystemRightMenuUtil
    {
        #region 公共方法

        #region 注册系统右键菜单
        /// <summary>
        /// Writes the menu scripts next to the program and registers them for four shell locations;
        /// isJudge picks, through DefineConstants.JudgeFilePath, which icon files are used. If the
        /// 16-pixel icon is missing, the method returns before any folder, file or menu entry is
        /// created. NoInlining keeps each method here as its own frame for the JIT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RegisterRalriLiaMenu(bool isJudge = true)
        {
                string filePath = PlatformUtils.SelfManageFullPath;
                //菜单文件路径
                string iconPath = MyFileUtils.CombinePath('\\', filePath, DefineConstants.JudgeFilePath(isJudge, DefineConstants.IconPath16));

                // Nothing is written to disk until this icon check passes.
                if (!File.Exists(iconPath))
                {
                    return;
                }
                //菜单文件夹
                string wallpaper = MyFileUtils.CombinePath('\\', filePath, DefineConstants.JudgeFilePath(isJudge, DefineConstants.IconPath16));
                //备用图标路径
                string iconPath_Pro = MyFileUtils.CombinePath('\\', filePath, DefineConstants.JudgeFilePath(isJudge, DefineConstants.IconPath));
                //快速创建菜单文件夹
                string newPath = MyFileUtils.CombinePath('\\', filePath, PlatformUtils.AssemblyProductName + Languages.Translate("_快速创建"));
                //快速创建路径
                string newFile = MyFileUtils.CombinePath('\\', newPath, PlatformUtils.AssemblyProductName + Languages.Translate("_快速创建.vbs"));
                //关联资产路径
                string relProject = MyFileUtils.CombinePath('\\', filePath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs"));
                //批量解压、压缩菜单文件夹
                string zipPath = MyFileUtils.CombinePath('\\', filePath, Languages.Translate("批量压缩、解压"));
                //批量压缩文件
                string zipFile = MyFileUtils.CombinePath('\\', zipPath, Languages.Translate("批量压缩.vbs"));
                //批量解压文件
                string unZipFile = MyFileUtils.CombinePath('\\', zipPath, Languages.Translate("批量解压.vbs"));

                //批量解压、压缩菜单文件夹创建 开始
                if (!Directory.Exists(zipPath))
                {
                    // The batch folder must exist before File.Create below, which fails when the
                    // parent directory is missing.
                    Directory.CreateDirectory(zipPath);
                }
                //创建批量压缩文件
                if (!File.Exists(zipFile))
                {
                    // Creates an empty script only when none exists; the WriteFileUTF8Encode calls
                    // further down then fill in the body on every run.
                    using (FileStream fs = File.Create(zipFile))
                    {
                        fs.Close();
                    }
                }
                //创建批量解压文件
                if (!File.Exists(unZipFile))
                {
                    using (FileStream fs = File.Create(unZipFile))
                    {
                        fs.Close();
                    }
                }
                //批量解压、压缩菜单文件夹创建 结束

                MyFileUtils.WriteTxt(DefineConstants.ZipFile, zipFile);
                // Each script path is recorded through WriteTxt with its DefineConstants key
                // before the script bodies are written.
                MyFileUtils.WriteTxt(DefineConstants.UnzipFile, unZipFile);
                MyFileUtils.WriteTxt(DefineConstants.NewFile, newFile);
                MyFileUtils.WriteTxt(DefineConstants.AddProject, relProject);
                // Script bodies are rewritten on every registration, so any change to the
                // DefineConstants content reaches existing installs the next time this runs.
                MyFileUtils.WriteFileUTF8Encode(zipFile, DefineConstants.ZipContent);
                MyFileUtils.WriteFileUTF8Encode(unZipFile, DefineConstants.UnzipContent);
                MyFileUtils.WriteFileUTF8Encode(newFile, DefineConstants.NewContent);
                MyFileUtils.WriteFileUTF8Encode(relProject, DefineConstants.AddProjectScript);

                // These display names must stay the same as the ones built in
                // DeleteRalriLiaRightMenu, since removal looks entries up by name.
                string zipMenuName = Languages.Translate("批量压缩、解压");
                string quickCreateName = PlatformUtils.AssemblyProductName + Languages.Translate("_快速创建");
                string addProjectName = PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产");

                // icoStr is appended to each icon path; in a shell Icon value, a trailing ",0"
                // selects the first icon in the file.
                string icoStr = MyFileUtils.JointParam(",0");

                // Every registry step runs inside this try, and the empty catch swallows any
                // failure, so a failure part-way leaves whatever entries were already written and
                // reports nothing.
                try
                {
                    // One icon set feeds all four RegMenu objects; each one targets a different
                    // shell location kind (folder, directory, directory background, top level).
                    QIconMenu qIconMenu = new QIconMenu(iconPath, wallpaper, iconPath_Pro);
                    RegMenu RegFolder = new RegMenu(qIconMenu, ERegMenu.ShellFolder, isJudge);
                    RegMenu RegDir = new RegMenu(qIconMenu, ERegMenu.ShellDir, isJudge);
                    RegMenu RegDirBack = new RegMenu(qIconMenu, ERegMenu.ShellDirBack, isJudge);
                    RegMenu RegDirTop = new RegMenu(qIconMenu, ERegMenu.ShellTop, isJudge);
                    // Each RegMenu registers its parent menu before its sub-items are added.
                    RegFolder.RegisterRightMenu(true);
                    RegDir.RegisterRightMenu(false);
                    // Both the compress and the decompress item are added under the same
                    // zipMenuName and take their icons from the batch folder. The compress item
                    // runs the batch-compress script; the decompress item runs the
                    // batch-decompress script.
                    RegFolder.RegisterSubMenu(zipMenuName, zipMenuName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, Languages.Translate("批量压缩、解压"), Languages.Translate("批量压缩") + ".ico") + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, Languages.Translate("批量压缩、解压"), Languages.Translate("批量压缩.vbs")));
                    RegFolder.RegisterSubMenu(zipMenuName, zipMenuName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, Languages.Translate("批量压缩、解压"), Languages.Translate("批量解压") + ".ico") + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, Languages.Translate("批量压缩、解压"), Languages.Translate("批量解压.vbs")));

                    RegFolder.RegisterRightMenu(true);
                    // Directory items run the related-asset script, which is used both as the
                    // command and, with icoStr appended, as the icon.
                    RegDir.RegisterSubMenu(addProjectName, addProjectName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")) + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")));
                    RegDir.RegisterSubMenu(addProjectName, addProjectName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")) + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")));

                    // The top-level location gets its own parent menu and the same related-asset
                    // sub-item.
                    RegDirTop.RegisterRightMenu(true);
                    RegDirTop.RegisterSubMenu(addProjectName, addProjectName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")) + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")));
                    RegDirTop.RegisterSubMenu(addProjectName, addProjectName, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")) + icoStr, MyFileUtils.CombinePath('\\', PlatformUtils.SelfManageFullPath, PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产.vbs")));

                    // The background menu is registered through RegisterRightMenuBack and is named
                    // after the quick-create script without its extension. Its single sub-item
                    // runs newFile with an icon taken from the quick-create folder.
                    RegDirBack.RegisterRightMenuBack(true, Path.GetFileNameWithoutExtension(newFile));
                    RegDirBack.RegisterSubMenu(quickCreateName, quickCreateName, MyFileUtils.CombinePath('\\', newPath, Languages.Translate("快速创建") + ".ico") + icoStr, newFile);
                }
                catch { }
        }
        #endregion
        #region 删除右键菜单
        /// <summary>
        /// Removes what RegisterRalriLiaMenu added, using the same translated names; no icons are
        /// needed, so the RegMenu objects get a null icon menu.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DeleteRalriLiaRightMenu()
        {
            string zipMenuName = Languages.Translate("批量压缩、解压");
            string quickCreateName = PlatformUtils.AssemblyProductName + Languages.Translate("_快速创建");
            string addProjectName = PlatformUtils.AssemblyProductName + Languages.Translate("_关联资产");

            RegMenu RegFolder = new RegMenu(null, ERegMenu.ShellFolder);
            RegMenu RegDir = new RegMenu(null, ERegMenu.ShellDir);
            RegMenu RegDirBack = new RegMenu(null, ERegMenu.ShellDirBack);
            RegMenu RegDirTop = new RegMenu(null, ERegMenu.ShellTop);
            // Each DeleteRightMenu call has its own try so that one location failing does not stop
            // the others. The named deletes after them share only the outer try, so a throw there
            // skips the rest of them.
            try
            {
                try
                {
                    RegFolder.DeleteRightMenu();
                }
                catch { }
                try
                {
                    RegDir.DeleteRightMenu();
                }
                catch { }
                try
                {
                    RegDirBack.DeleteRightMenu();
                }
                catch { }
                try
                {
                    RegDirTop.DeleteRightMenu();
                }
                catch { }
                // Zip and quick-create entries are removed for the folder, directory and
                // background kinds. Add-project entries are removed for all four kinds, including
                // top level.
                RegFolder.DeleteZipMenu(zipMenuName);
                RegDir.DeleteZipMenu(zipMenuName);
                RegDirBack.DeleteZipMenu(zipMenuName);
                RegFolder.DeleteAddProjectMenu(addProjectName);
                RegDir.DeleteAddProjectMenu(addProjectName);
                RegDirBack.DeleteAddProjectMenu(addProjectName);
                RegDirTop.DeleteAddProjectMenu(addProjectName);
                RegFolder.DeleteNewMenu(quickCreateName);
                RegDir.DeleteNewMenu(quickCreateName);
                RegDirBack.DeleteNewMenu(quickCreateName);
            }
            catch { }
        }
        #endregion

        #region 记录右键菜单传来的信息

        /// <summary>
        /// Runs under NewFileLock and clears SaveParams first, so each call replaces the queue
        /// instead of adding to it. When isNewProcess is true, the arguments are not queued:
        /// AddNewWinEvent is raised with GetList(0). Otherwise, each quick-create script path
        /// becomes an AddWin entry and the app is brought forward.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RecordStartupArgs(List<string> args, bool isNewProcess)
        {
            lock (NewFileLock)
            {
                SaveParams?.Clear();

                try
                {
                    // 调用方是首个进程且带参数且是关联快速创建命令【*_快速创建*.vbs】时，重置防误判定时器
                    if (!isNewProcess && args.Count > 0 && new DirectoryInfo(args[0]).Parent.Name.Contains("_" + Languages.Translate("快速创建")) && args[0].EndsWith(".vbs"))
                    {
                        CtrlAddNewTimer.Stop();
                        CtrlAddNewTimer.Start();
                    }

                    // 处理第一个进程后续发来的命令
                    if (isNewProcess)
                    {
                        // The ?. skips the event when it has no subscribers; args is not read on
                        // this path.
                        AddNewWinEvent?.Invoke(GetList(0));
                    }
                    else
                    {
                        WriteLog.Write(DefineConstants.LogPath2, "args :" + string.Join(" -- ", args));
                        for (int i = 0; i < args.Count; i++)
                        {
                            var item = new Dictionary<string, object>();
                            // Normalises each argument before it is tested: empty becomes "",
                            // trailing backslashes are trimmed and backslashes become slashes. For
                            // example, "C:\dir\X\a.vbs\" becomes "C:/dir/X/a.vbs".
                            var path = (args[i].IsEmpty() ? "" : args[i])?.TrimEnd('\\').Replace("\\", "/");
                            // This extension test lowers the case first, so ".VBS" is accepted
                            // here. An entry is queued only when the file's parent folder name
                            // also contains the quick-create marker.
                            if (!path.IsEmpty() && path.ToLower().EndsWith(".vbs") && new DirectoryInfo(path).Parent.Name.Contains("_" + Languages.Translate("快速创建")))
                            {
                                item.Add("path", path);
                                // The msgType is stored as an int so that HandleMsg can compare it
                                // with the same cast.
                                item.Add("msgType", MsgTypeCmd.Cmd_Main_AddWin.CastToValueType<int>());
                                SaveParams.Add(item);
                            }
                        }

                        // Tries to bring the main window forward three times, 500 ms apart (about
                        // 1.5 s in all), without holding the lock. The token cancels the task only
                        // if it is cancelled before the task starts, and the empty catch ends the
                        // attempts silently on error.
                        Task.Run(() =>
                        {
                            try
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    MyWinProcessUtils.ActivateApp(true);
                                    Task.Delay(500).Wait();
                                    WriteLog.Write(DefineConstants.LogPath2, "==已尝试主动激活主界面== " + i);
                                }
                            }
                            catch { }
                        }, CtrlAddNewTokenSource.Token);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged twice: the full exception to LogPath and only the
                    // message to LogPath2.
                    WriteLog.Write(DefineConstants.LogPath, ex);
                    WriteLog.Write(DefineConstants.LogPath2, ex.Message);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ExecuteStartupArgs()
        {
            // Entry point after the arguments are recorded; all the work is done in QuickOpen.
            QuickOpen();
        }
        #endregion

        #endregion

        #region 私有方法

        #region 第一个程序的添加任务执行方法
        /// <summary>
        /// Handles one quick-create request in the first process. It waits on a pool thread until
        /// WinSaveUtil.initFinished is true. It then opens one add window and polls until
        /// JudgeThread reports that the add finished. Because this is async void, every exception
        /// must be caught here; the finally still runs ZeroInputReady(false) after the early
        /// returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static async void QuickCreateForFirstProcess(string arg1, string arg2)
        {
            try
            {
                await Task.Run(() => TaskExtent.SpinUntil(() => WinSaveUtil.initFinished));
                if (NewFileLock.IsEmpty()) return;

                // Goes ahead only when IsMainWindowBusy returns false, which happens when an open
                // window title starts with one of the program's title prefixes. The file's parent
                // folder must also carry the quick-create marker.
                if (await IsMainWindowBusy() == false && !arg1.IsEmpty() && new DirectoryInfo(arg1).Parent.Name.Contains("_" + Languages.Translate("快速创建")))
                {
                    ZeroInputReady(true);
                    var (dataType, isSupport) = JudgeFileType(arg1);
                    if (isSupport)
                    {
                        // arg2 is appended to the filter so that JudgeThread looks for the log
                        // line of this specific request.
                        var filter = $"scrollTable_KuMiFind {arg2}";
                        QuickOpenAddWin(dataType, arg1);
                        await Task.Run(() =>
                        {
                            // Every 200 ms it activates the app and checks the log. There is no
                            // iteration limit; the loop ends only when JudgeThread returns true or
                            // an exception is thrown.
                            while (true)
                            {
                                Task.Delay(200).Wait();
                                MyWinProcessUtils.ActivateApp(true);
                                // 上一条添加完成才添加下一条
                                if (JudgeThread(DefineConstants.LogPath2, filter, JudgeThreadDelay))
                                {
                                    break;
                                }
                            }
                        }, CtrlAddNewTokenSource.Token);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog.Write(DefineConstants.LogPath, ex);
                WriteLog.Write(DefineConstants.LogPath2, ex.Message);
            }
            finally
            {
                ZeroInputReady(false);
            }
        }
        #endregion

        #region 快速创建方法
        /// <summary>
        /// Returns at once for an empty handle. Otherwise it waits for initialisation, then polls
        /// on a pool thread up to 30 times, 200 ms apart (about 6 s). HandleMsg runs whenever
        /// normenoPtr is the foreground window and no windows are temporarily closing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async void IsNeedSendMsgToNormeno(IntPtr normenoPtr)
        {
            try
            {
                if (normenoPtr.IsEmpty())
                {
                    return;
                }

                await Task.Run(() => TaskExtent.SpinUntil(() => WinSaveUtil.initFinished));
                if (NewFileLock.IsEmpty()) return;

                var readyClsTime = 30;

                await Task.Run(() =>
                {
                    for (int i = readyClsTime; i > 0; i--)
                    {
                        var isContinue = !WinSaveUtil.TempClosingWins.IsEmpty();
                        if (normenoPtr.IsSame(MyWinProcessUtils.ForegroundWindow()) && !isContinue)
                        {
                            HandleMsg();
                        }
                        // The exit applies only to the first pass, where i equals 30: with nothing
                        // closing, it stops after one attempt. If windows were closing at first,
                        // the loop keeps calling HandleMsg on later passes until the count runs
                        // out.
                        if (!isContinue && i >= readyClsTime)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(200);
                    }
                }, CtrlAddNewTokenSource.Token);
            }
            catch (Exception ex)
            {
                WriteLog.Write(DefineConstants.LogPath, ex);
                WriteLog.Write(DefineConstants.LogPath2, ex.Message);
            }
        }
        /// <summary>
        /// Drains SaveParams from the front, one entry per loop pass. If windows are still
        /// temporarily closing, the head entry is left in place and the method returns so a later
        /// call can retry. The finally runs ZeroInputReady(false) on every pass, including that
        /// early return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void HandleMsg()
        {
            while (SaveParams.Count > 0)
            {
                try
                {
                    // Reads the type before dequeuing. current keeps the entry after RemoveAt so
                    // that its path can still be used.
                    var msgType = SaveParams[0]["msgType"].CastToValueType<int>();
                    var current = SaveParams[0];
                    if (msgType == MsgTypeCmd.Cmd_Main_AddWin.CastToValueType<int>())
                    {
                        // 判断是否需要执行
                        if (WinSaveUtil.TempClosingWins.IsEmpty())
                        {
                            SaveParams.RemoveAt(0);
                        }
                        else
                        {
                            return;
                        }
                        if (new DirectoryInfo(current["path"].ToStr()).Parent.Name.Contains("_" + Languages.Translate("快速创建")))
                        {
                            ZeroInputReady(true);
                            var (dataType, isSupport) = JudgeFileType(current["path"].ToStr());
                            if (isSupport)
                            {
                                var filter = "scrollTable_KuMiFind";
                                if (current != null)
                                {
                                    // Count is checked after the head is removed, so +1 counts the
                                    // current entry again. For example, if QuickOpenBatchAddCount
                                    // were 3 and five entries were queued, Count is 4 after
                                    // removal, and 4+1 > 3 chooses batch mode.
                                    if (SaveParams.Count + 1 > QuickOpenBatchAddCount)
                                    {
                                        // 同时处理多个选项
                                        var batchDir = MyFileUtils.GetParentPath(current["path"].ToStr());
                                        // The batch window covers the whole parent folder. The
                                        // following entries that share that folder are then
                                        // dropped so that they are not also added one by one; the
                                        // loop stops at the first entry with a different folder.
                                        System.Windows.Application.Current.Dispatcher.Invoke(() => QuickOpenBatchAddWin(dataType, batchDir));
                                        while (SaveParams.Count > 0 && MyFileUtils.GetParentPath(SaveParams[0]["path"].ToStr()) == batchDir)
                                        {
                                            SaveParams.RemoveAt(0);
                                        }
                                    }
                                    else
                                    {
                                        // 仅处理1个选项
                                        System.Windows.Application.Current.Dispatcher.Invoke(() => QuickOpenAddWin(dataType, current["path"].ToStr()));
                                    }
                                }
                                // This call's result is ignored, so the loop moves on to the next
                                // entry right after it returns.
                                JudgeThread(DefineConstants.LogPath2, filter);
                            }
                        }
                    }
                    else
                    if (msgType == MsgTypeCmd.Cmd_Preview_AddRelProject.CastToValueType<int>())
                    {
                        // 判断是否需要执行
                        if (WinSaveUtil.TempClosingWins.IsEmpty())
                        {
                            SaveParams.RemoveAt(0);
                        }
                        else
                        {
                            return;
                        }
                        // Related-asset entries need "_" plus the translated related-asset text in
                        // the parent folder name. The window is opened on the UI dispatcher only
                        // for supported file types.
                        if (new DirectoryInfo(current["path"].ToStr()).Parent.Name.Contains("_" + Languages.Translate("关联资产")))
                        {
                            ZeroInputReady(true);
                            var (dataType, isSupport) = JudgeFileType(current["path"].ToStr());
                            if (isSupport)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(() => QuickOpenRelProjectWin(current["path"].ToStr()));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog.Write(DefineConstants.LogPath, ex);
                    WriteLog.Write(DefineConstants.LogPath2, ex.Message);
                }
                finally
                {
                    ZeroInputReady(false);
                }
            }
        }
        #endregion

        #region 快速打开方法

        #region 快速打开【预览】方法
        /// <summary>
        /// 快速打开【预览】方法
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="path"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async void QuickOpenAddWin(DataType dataType, string path)
        {
            // Reads the file details on a pool thread, then builds the window after the await.
            // Entry 2 of the result supplies the title and file name, and entry 1 supplies the key
            // and the relative path.
            Dictionary<string, object> dic = await Task.Run(() => FileTextUtil.GetFileName(path, dataType));

            HyperTextAddWindow window = new HyperTextAddWindow
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WinTitleText = dic.TryGetStr(2),
                FileName = dic.TryGetStr(2),
                FileNameKey = dic.TryGetStr(1),
                FileRelPathSemicolon = dic.TryGetStr(1),
                ShowUIReference = true,
                ShowDepRefGrid = CommonEnum.DepRefGridShow.ShowOne,
                PreAddModel = FileAddModel.ExistingRecord,
                ImgPathOrColor = WinTreeModService.TreeViewLastFolderEntityColor,
                ImgPathOrColorGroup = WinTreeModService.GetBorderGroupId(),
                ImgPathOrColorOpenType = PreviewImgColorType.Color,
                WindowProductionGroupId = ConfigService.ActionGroupID,
            };
            window.PreAddOtherFileFilter = DefineConstants.UserShadowFormat;
            // SaveContent is called with null sender and arguments right after construction; no
            // Show call is made here.
            window.SaveContent(null, null);
        }
        #endregion

        #region 快速打开【预览】批次方法
        /// <summary>
        /// 快速打开【预览】批次方法
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="searchDir"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static async void QuickOpenBatchAddWin(DataType dataType, string searchDir)
        {
            // The batch size and a "_" plus translated preview suffix are passed to
            // BatchAddPicWindow. The resulting map of int keys to entry lists becomes the window's
            // ImgPathOrColor.
            Dictionary<int, List<Dictionary<string, object>>> dic = await Task.Run(() => FileTextUtil.BatchAddPicWindow(QuickOpenBatchAddCount, searchDir, "_" + Languages.Translate("预览"), null));

            HyperTextAddBatchWindow window = new HyperTextAddBatchWindow
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                WinTitleText = Languages.Translate("预览添加内容"),
                PreAddModel = FileAddModel.ExistingRecord,
                ImgPathOrColor = dic,
                ProductionGroupId = ConfigService.ActionGroupID,
                ParentBorderGroupId = WinTreeModService.GetBorderGroupId(),
                PreAddOtherFileFilter = DefineConstants.UserShadowFormat,
            };
            window.SaveContent(null, null);
        }
        #endregion

        #region 快速打开【关联资产】方法
        /// <summary>
        /// 快速打开【关联资产】方法
        /// </summary>
        /// <param name="path"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void QuickOpenRelProjectWin(string path)
        {
            // Uses the last folder selected in the tree and returns when there is none. A
            // production group is first resolved to its folder, because the window needs that
            // folder's ItemId.
            TreeViewEntity treeViewEntity = WinTreeModService.TreeViewLastFolder;
            TextBlock textDocumentRenderTextBlock = new TextBlock();

            if (GlobalEntityService.JudgeIsNull(treeViewEntity))
            {
                return;
            }
            if (GlobalEntityService.JudgeIsProductionGroup(treeViewEntity))
            {
                treeViewEntity = WinTreeModService.GetFolderTreeViewLastFolder(treeViewEntity);
            }

            // The window gets the folder id, the directory that contains path, and a new TextBlock
            // that is created here and not kept. The full path goes in AddPathToTextFile_FullFile.
            ShellFolderCalToFetchFileRelTagsWindow window = new ShellFolderCalToFetchFileRelTagsWindow(treeViewEntity.ItemId.ToInt32(), MyFileUtils.GetParentPath(path), textDocumentRenderTextBlock, false)
            {
                AddPathToTextFile_FullFile = path,
                StartupLocation = System.Windows.WindowStartupLocation.CenterOwner,

            };
            window.SaveContent(null, null);
        }
        #endregion

        #region 是否为快速打开命令
        /// <summary>
        /// 是否为快速打开命令
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsQuickOpenCommand()
        {
            // Enumerating a ConcurrentQueue works on a snapshot, so commands queued during the
            // loop are not seen.
            ConcurrentQueue<KeyValuePair<CommandId, Dictionary<string, object>>> dbData = MyDTO.GetProjectRecordDTO().DBData;

            foreach (var item in dbData)
            {
                // With no last log, the loop stops at once and the method returns true.
                if(CtrlAddNewLogs.lastLog == null)
                {
                    break;
                }

                // Returns false only when a queued PreviewWindow command has the same path as the
                // last log; any exception while comparing is ignored and the scan continues.
                if (item.Key == CommandId.PreviewWindow)
                {
                    try
                    {
                        // 最后操作的执行命令判断是否是快速打开命令【预览】
                        if (item.Value.TryGetStr("path") == CtrlAddNewLogs.lastLog.path)
                        {
                            return false;
                        }
                    }
                    catch { }
                }
            }

            return true;
        }
        #endregion

        #endregion

        #region 判断文件类型
        /// <summary>
        /// Gets the data type and support flag for the path and also runs GetFileName on it.
        /// MyFileProp.FileInfo is then set to null, and only the type and flag are returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Tuple<DataType, bool> JudgeFileType(string fileItem)
        {
            var fileData = FileTextUtil.GetFileDataType(fileItem);
            var dicGetFileName = FileTextUtil.GetFileName(fileItem, fileData.dataType);

            MyFileProp.FileInfo = null;

            return new Tuple<DataType, bool>(fileData.dataType, fileData.isSupport);
        }
        #endregion

        #region 判断是否正在操作主窗体
        /// <summary>
        /// 判断是否正在操作主窗体
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static async Task<bool> IsMainWindowBusy()
        {
            // Returns false as soon as an open window title starts with one of the prefixes, on
            // its own or after "Edit Item :  " (two spaces). Returns true when none match,
            // including when no windows are open.
            await Task.Run(() => TaskExtent.SpinUntil(() => WinSaveUtil.initFinished));

            // The plain product name is itself a prefix of the three suffixed names, so the first
            // entry already matches titles of those forms too.
            List<string> itsNames = new List<string>
            {
                PlatformUtils.AssemblyProductName,
                PlatformUtils.AssemblyProductName + Languages.Translate("_尚未关联项目"),
                PlatformUtils.AssemblyProductName + Languages.Translate("_快速打开"),
                PlatformUtils.AssemblyProductName + Languages.Translate("_快速创建"),
            };

            foreach (var item in WinSaveUtil.GetOpenWins(MyDialogResult.Same || WinSaveUtil.ControlInvisible))
            {
                string newTitle = "";

                // WinTitleText is read through the window's own Dispatcher because each window
                // belongs to its UI thread, and this code can run on a pool thread.
                item.Dispatcher.Invoke(() =>
                {
                    newTitle = item.WinTitleText;
                });

                foreach (var item2 in itsNames)
                {
                    if (newTitle.StartsWith(item2) || newTitle.StartsWith("Edit Item :  " + item2))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion
        #endregion
    }
}
