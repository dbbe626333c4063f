/*
 * Handles file and drag-and-drop actions for the resource list: opening an item's source location
 * in Explorer, building a local cache view from a cloud file listing, deleting, editing and
 * showing details for items, writing a warning comment file into a resource folder, and sending
 * dropped paths to the right add flow. Most members are static and call utility classes. The
 * instance members read the Items collection or call other members of this partial class, such as
 * AddCustomResPage and ShowAddFileListForm. Permission checks run before any file system work.
 * Dropped paths are split into folders and files, and the count of each decides which add window
 * or batch path runs.
 */
using Aliyun.OSS;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Model;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.Download;
using LocalManagement.ViewModels.Mine;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.MyAdd.Dialog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// Three checks run in order: the browser permission, then the JumpExplorer operation for
        /// the item's data type, then IsResPathValid. The method stops at the first check that
        /// fails. Related items open every renderer path. Other items show their resource folder
        /// through SourceFileState, or report that it is missing.
        /// </summary>
        public static void OpenSourceFile(ThingInfo selItem)
        {
            if (!PermissionUtil.CheckPermission(Permissions.自定义浏览器, false, true))
            {
                return;
            }

            if (!PermissionUtil.IsCanOperate(selItem.DataType, OperateType.JumpExplorer, true))
            {
                return;
            }

            // IsResPathValid returns false when the folder is missing and also after it has opened
            // the folder itself. Either way, nothing more happens here.
            if (!IsResPathValid(selItem))
            {
                return;
            }

            // Every path of every renderer entry is visited. A file is selected in Explorer, a
            // folder is opened, and a path that is neither is skipped. Two renderers with three
            // existing paths each can open six Explorer windows.
            if (selItem.IsRelated)
            {
                foreach (var rendererPath in selItem.RendererList)
                {
                    foreach (var path in rendererPath.Paths)
                    {
                        if (File.Exists(path))
                        {
                            Process.Start("explorer", "/select," + path);
                        }
                        else if (Directory.Exists(path))
                        {
                            FileUtils.OpenFolder(path);
                        }
                    }
                }
                return;
            }

            var state = new SourceFileState
            {
                Message = selItem.GetResPath()
            };
            if (Directory.Exists(state.Message))
            {
                // ShowMessage is queued through Caliburn.Micro's UI-thread executor so it runs on
                // the dispatcher thread, not on the caller's thread.
                Caliburn.Micro.Execute.OnUIThread(state.ShowMessage);
                return;
            }

            // A missing folder gets both a message box for the user and a warning log entry that
            // holds the path.
            MessageBox.Show(Application.Current.MainWindow, "资源目录不存在", null);
            LogUtils.LogWarn("目录 " + state.Message + " 不存在");
        }

        /// <summary>
        /// Lists the objects under the item's cloud directory and picks a local download root. It
        /// then turns the listing into a local cache stock, refreshes the activity watermark file,
        /// fills in the cloud resource details and shows the stock in a dialog. An empty file
        /// listing returns before any local work or dialog.
        /// </summary>
        public static async void OpenNasCacheSourceFile(ThingInfo thingInfo)
        {
            var oosCloudPath = OSSUtils.GetResCloudNetDirPath(thingInfo);

            // Directory entries are dropped so only file summaries reach the stock.
            var fileListResult = ListObjectsUtils.ListObjectsObjectSummaries(oosCloudPath).Where(c => !c.IsDirectory()).ToList();

            {
                if (fileListResult.Count() == 0)
                {
                    return;
                }

                var downloadPath = "";

                {
                    var path1Candidates = fileListResult.ToList();
                    while (true)
                    {
                        // Each pass removes the first summary with a non-null Path1 from a copy of
                        // the listing, so the loop ends once none remain. The first whose Path1
                        // exists as a directory becomes the download path; fileListResult itself
                        // is left whole.
                        ThingInfo path1File = path1Candidates.FirstOrDefault(c => c.Path1 != null);

                        if (path1File != null)
                        {
                            path1Candidates.Remove(path1File);
                            if (Directory.Exists(path1File.Path1))
                            {
                                downloadPath = path1File.Path1;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // This runs when no listed file has a Path1 that exists as a folder. The
                    // current download setting's path is used, or null if there is no current
                    // setting, and GetRootDownloadPath resolves it together with thingInfo.
                    if (downloadPath.IsEmpty())
                    {
                        downloadPath = DownloadParam.GetCurrentParam()?.Path;

                        downloadPath = DownloadFlowForm.GetRootDownloadPath(downloadPath, thingInfo);
                    }
                }

                LogUtils.LogInfo("头一个本地缓存路径：" + downloadPath);

                NasCacheResourceStock nasCacheResourceStock = new NasCacheResourceStock();

                // The stock is built from fileListResult after the loop; the search for a Path1
                // directory works on a copy, so every listed file is included.
                nasCacheResourceStock.PopulateFromFiles(fileListResult);

                // The local stock is derived from the cloud stock and rooted at downloadPath. The
                // local stock gets the cloud details below, but the dialog shows the cloud stock.
                LocalResourceStock localResourceStock = nasCacheResourceStock.ConvertToLocalCache(downloadPath);

                var activity = InfoUtils.GetActivity(thingInfo);
                // The activity file is rewritten only when the activity has encrypted watermark
                // info. A failed write is logged and the flow goes on to the upload step and the
                // dialog.
                if (activity.EncryptWaterInfo != null)
                {
                    activity = InfoUtils.AddActivityWaterInfo(activity, lastTimeResUpdateUtil.IniTextContentExternal);
                    try
                    {
                        XmlUtil.WriteXmlObject(activity.ResPath.GetActivityFileName(), activity);
                    }
                    catch (Exception e1)
                    {
                        LogUtils.LogError("更新活动文件时发生异常 " + activity.ResPath.GetActivityFileName(), e1);
                    }
                }

                UploadUtil.FullLocalResourceListOssRes(localResourceStock, thingInfo);

                var dialog = new LocalResourceStockDialogViewModel(nasCacheResourceStock);
                dialog.Show();
            }
        }

        /// <summary>
        /// Returns true only when write warnings are off or the user is an admin. In every other
        /// case it returns false: it shows a message box if the resource folder is missing, or
        /// opens ResPath if it exists. So callers go on only in the first case.
        /// </summary>
        private static bool IsResPathValid(ThingInfo thingInfo)
        {
            if (!PermissionUtil.IsWriteWarningEnabled() || UserViewModel.IsAdmin())
            {
                return true;
            }

            if (!Directory.Exists(thingInfo.GetResPath()))
            {
                MessageBox.Show(Application.Current.MainWindow, "资源目录不存在", null);
                return false;
            }

            FileUtils.OpenFolder(thingInfo.ResPath);
            return false;
        }

        /// <summary>
        /// Uses the focused item, not a selection. Returns false when no item in Items has IsFocus
        /// set.
        /// </summary>
        private bool TryFindFirstItem(out ThingInfo thingInfo)
        {
            thingInfo = Items.FirstOrDefault(it => it.IsFocus);

            return thingInfo != null;
        }

        /// <summary>
        /// A null array returns at once. The awaited record deletion finishes before
        /// LocalResourceUtil removes the sources, so sources are removed only after that call
        /// completes.
        /// </summary>
        public async void DeleteSourceFile(params ThingInfo[] items)
        {
            if (items == null)
            {
                return;
            }

            await InfoUtils.DeleteItems(items);

            LocalResourceUtil.DeleteSource(items);
        }

        public void ModifyResInfo()
        {
            if (!TryFindFirstItem(out var thingInfo))
            {
                return;
            }

            WindowUtil.ShowThingInfo(thingInfo);
        }

        /// <summary>
        /// The right-click menu selection is cleared on every press. A double click records usage
        /// and opens details: local items use mode 1, and online items use their OnlineResDto with
        /// mode 2 unless they cannot be downloaded, in which case a notice is shown. A single click
        /// starts a drag, passing common resource info for online items and the item itself for
        /// local ones.
        /// </summary>
        public void OnMouseDownImage(object sender, MouseButtonEventArgs e, ThingInfo thingInfo)
        {
            RightMenuViewModel.ClearSelectionStatus();

            if (e.ClickCount > 1)
            {
                ExceptionUtil.LogFunctionUsage(BehaviorUid.DoubleClickImage.GetName());
                if (!thingInfo.IsOnline)
                {
                    WindowUtil.ShowResDetail(thingInfo, 1);
                    return;
                }
                if (!thingInfo.IsOnlineResCannotDown)
                {
                    WindowUtil.ShowResDetail(thingInfo.OnlineResDto, 2);
                }
                else
                {
                    ShowNotice("您没有权限查看作品");
                }
                return;
            }

            if (thingInfo.IsOnline)
            {
                ResDragDropUtil.OnMouseDownImage(sender, thingInfo.GetCommonResInfo());
            }
            else
            {
                ResDragDropUtil.OnMouseDownImage(sender, thingInfo);
            }
        }

        /// <summary>
        /// Objects that are not a ThingInfo are ignored. Online items pass their common resource
        /// info, as when the drag started in OnMouseDownImage.
        /// </summary>
        public void QueryContinueDrag(object obj)
        {
            if (!(obj is ThingInfo info))
            {
                return;
            }

            if (info.IsOnline)
            {
                ResDragDropUtil.QueryContinueDrag(info.GetCommonResInfo());
            }
            else
            {
                ResDragDropUtil.QueryContinueDrag(obj);
            }
        }

        /// <summary>
        /// The file is written only if write warnings are on, the folder exists, and the
        /// MemePicture filter finds at least one file in it. Any exception is logged and not
        /// rethrown, so callers never see a failure.
        /// </summary>
        public static void WriteWarningText(string resDirPath)
        {
            try
            {
                if (!PermissionUtil.IsWriteWarningEnabled())
                {
                    return;
                }
                if (!Directory.Exists(resDirPath))
                {
                    return;
                }
                if (!FileUtils.FilterResFiles(DataType.MemePicture, new[] { resDirPath }).Any())
                {
                    return;
                }

                // Each string becomes one line of the comment file. Some lines are fetched from
                // the resource table by numeric id.
                List<string> xSrcElement = new List<string>
                {
                    "<!--",
                    ResourceStrings.ResourceLookup.GetResource(18674),
                    "",
                    ".......    .........     ...    . ......   .........    .........    ...........    " +
                    "...........     .........     ...         ....       ...........     .........  " +
                    "....    .........",
                    "",
                    " ...     ...   ...    ..  ...  ..   ..   ...   ..     ..    ..      ..   " +
                    "  ..	        ...                 ..     ..     ...   ..      ..    ..     ..  " +
                    "..  ...   ...      ",
                    "",
                    " ..            ...   ..    .    ....    ..     ......     .....  " +
                    "....   ...      ............   ...........     ...            ..         .. " +
                    " ............. ",
                    " ..         ....   ..         ..  ..   ..   ..      ..   ..      .. " +
                    "  ...                  ..    ...             ..         ..   ..      ..    .. " +
                    "    ..",
                    "",
                    "--",
                    ResourceStrings.ResourceLookup.GetResource(19114),
                    "WARNING	 :    ",
                    "REASON	: ",
                    "",
                    "",
                    "REQUIREMENT : ",
                    "",
                    ResourceStrings.ResourceLookup.GetResource(19536)
                };
                XmlUtil.WriteCommentFile(Path.Combine(resDirPath, ResourceStrings.ResourceLookup.GetResource(19678)), xSrcElement);
            }
            catch (Exception e1)
            {
                LogUtils.LogError(e1);
            }
        }

        /// <summary>
        /// OpenWindow runs before the drop data is awaited. The collected paths then go to
        /// QuickOpenAddWin.
        /// </summary>
        public async void PathGrid_OnDrop(object sender, DragEventArgs e)
        {
            OpenWindow(sender);
            var dataList = await ResDragDropUtil.OnDropFile(e);
            QuickOpenAddWin(dataList);
        }

        /// <summary>
        /// For example, one folder and two files: the folder goes to AddCustomResPage, and the
        /// files are added only when the fast resource list has more than 100 entries. More than
        /// one folder: if any folder path starts with a file path, all folders go to
        /// AddCustomResPage. Ten or fewer are explored and shown in a list form. More than ten open
        /// the add window, with the folders passed as PathList when files were also dropped.
        /// </summary>
        public async void QuickOpenAddWin(List<string> data)
        {
            List<string> dirSource = data.Where(it => it.IsDir()).ToList();
            List<string> fileSource = data.Where(it => !it.IsDir()).ToList();

            var fastResList = PermissionUtil.GetFastResList();

            if (dirSource.Count > 0)
            {
                if (dirSource.Count == 1)
                {
                    await AddCustomResPage(dirSource.First());
                }
                else
                {
                    // This is a plain string prefix test, so folder "C:\a\b" matches file "C:\a".
                    if (dirSource.Any(it => fileSource.Any(i => it.StartsWith(i))))
                    {
                        await AddCustomResPage(dirSource);
                    }
                    else if (dirSource.Count <= 10)
                    {
                        var dataList = await ResDragDropUtil.ExploreDirPath(dirSource.ToArray());
                        bool result = await ShowAddFileListForm(dataList);
                        if (result)
                        {
                            // This is the only early exit. If the list form reports true, the file
                            // section below is skipped.
                            return;
                        }
                    }
                    else
                    {
                        if (fileSource.Count > 0)
                        {
                            AddResWinViewModel.OpenWin(fileSource.ToArray(), new AddLocalResInfo
                            {
                                PathList = dirSource
                            });
                        }
                        else
                        {
                            AddResWinViewModel.OpenWin(dirSource.ToArray());
                        }
                    }
                }
            }
            // Files go to QuickAddResList whenever the fast list has more than 100 entries, even
            // when folders were dropped. Otherwise they are added by data type only when no
            // folders were dropped, and a failure is logged and shown as an error notification.
            if (fileSource.Count > 0)
            {
                if (fastResList.Count > 100)
                {
                    QuickAddResList(fileSource);
                }
                else if (dirSource.Count == 0)
                {
                    try
                    {
                        await QuickAddResByFileDataType(fileSource);
                    }
                    catch (Exception e1)
                    {
                        LogUtils.LogError("入库失败", e1);
                        NotifyUtil.ShowError("入库失败 " + e1.Message);
                    }
                }
            }
        }

        /// <summary>
        /// An empty list shows a notice and returns. Otherwise the path picker starts in the first
        /// entry, or in its parent folder when that entry is a file. An empty pick returns. For
        /// each picked path, memes are copied in, an XML record is written to the user path, and a
        /// success notice is shown.
        /// </summary>
        public async void FastBatchAddPicture(DataType dataType, List<string> pictureList)
        {
            var formName = dataType.GetFormName();
            if (pictureList.Count > 0)
            {
                WindowUtil.ShowWindowHandle();
                var startDirForm = pictureList.First();

                if (!startDirForm.IsDir())
                {
                    startDirForm = Path.GetDirectoryName(startDirForm);
                }

                List<string> result = await dataType.SelectPath(startDirForm);
                if (result.Count == 0)
                {
                    return;
                }

                ShowDownloadPageOnFront();

                var userPath = dataType.AddResListOfUserPath();

                foreach (string path in result)
                {

                    var info = FileUtils.GetThingInfo(path);

                    if (dataType == DataType.MemePicture)
                    {
                        {
                            DirectoryInfo _dir = new DirectoryInfo(path);
                            if (!_dir.Exists)
                            {
                                _dir.Create();
                            }
                        }

                        pictureList = PicUtil.CustomSource(pictureList);

                        foreach (string file in pictureList)
                        {
                            // The target is the picked folder plus the source file name:
                            // "D:\pics\a.png" into "E:\out" gives "E:\out\a.png". Existing targets
                            // are skipped, so the overwrite flag never takes effect.
                            string filePath = path + "\\" + Path.GetFileName(file);
                            if (!File.Exists(filePath))
                            {
                                File.Copy(file, filePath, true);
                            }
                        }
                    }

                    // The record is named from the picked path with ".xml" appended and is placed
                    // in the data type's user path.
                    XmlUtil.WriteXmlObject(Path.Combine(userPath, (path + ".xml").GetFileName()), XmlUtil.CreateElement(info));

                    NotifyUtil.ShowNotice($"全部添加{formName}成功");
                }
            }
            else
            {
                NotifyUtil.ShowNotice("没有选择" + formName + ".txt");
                return;
            }
        }

        /// <summary>
        /// Wraps the single item in an array because the download view model takes a collection.
        /// </summary>
        public void DownloadLocalResFromCloud(ThingInfo thingInfo)
        {
            DownloadLocalResViewModel.Show(new[] { thingInfo });
        }
    }
}
