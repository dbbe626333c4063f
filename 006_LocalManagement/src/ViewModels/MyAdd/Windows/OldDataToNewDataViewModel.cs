/*
 * Lists legacy VirtualReality records, converts each into the newer renderer-list format in a
 * modal dialog, and keeps success, failure and remaining counts up to date for display. LoadData
 * fills Items and marks records that are already converted as successes. Determine first adds the
 * new database fields, then runs ConvertOldData on a background task. ConvertOldData builds
 * renderer paths for each record with GetPanoRendererPaths or GetVrRendererPaths, pushes and saves
 * it, and logs any failure through ConvertFail. The same lowercase log key ties failure logging to
 * OpenFailLog.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Single;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    public class OldDataToNewDataViewModel : ScreenEx
    {
        /// <summary>
        /// Set only while Determine is converting, so a second click during conversion returns at
        /// once instead of starting a parallel run.
        /// </summary>
        private bool IsConverting = false;
        private ObservableCollection<ThingInfo> _items;
        private ObservableCollection<ThingInfo> _successItems;
        private ObservableCollection<ThingInfo> _failItems;
        private int _remainCount;
        private string _convertMsg;
        private string _determineText;
        /// <summary>
        /// The lowercase class name is the log key shared by ConvertFail, the error logging in
        /// Determine and OpenFailLog, so the log that gets opened is the one that was written.
        /// </summary>
        private static readonly string OldDataToNewDataPropertyName = nameof(OldDataToNewDataViewModel).ToLowerEx();

        /// <summary>
        /// 老数据列表
        /// </summary>
        public ObservableCollection<ThingInfo> Items { get => _items; set => Set(ref _items, value); }

        /// <summary>
        /// 转换成功列表
        /// </summary>
        public ObservableCollection<ThingInfo> SuccessItems { get => _successItems; set => Set(ref _successItems, value); }

        /// <summary>
        /// 转换失败或未转换列表
        /// </summary>
        public ObservableCollection<ThingInfo> FailItems { get => _failItems; set => Set(ref _failItems, value); }

        /// <summary>
        /// 剩余转换数量
        /// </summary>
        public int RemainCount { get => _remainCount; set => Set(ref _remainCount, value); }

        /// <summary>
        /// 转换提示信息
        /// </summary>
        public string ConvertMsg { get => _convertMsg; set => Set(ref _convertMsg, value); }

        /// <summary>
        /// 确定按钮文本
        /// </summary>
        public string DetermineText { get => _determineText; set => Set(ref _determineText, value); }

        public override async void LoadData()
        {
            // Only Items is cleared here, and the method returns with an empty list when no user
            // is cached.
            Items.Clear();
            if (GlobalCache.UserInfo == null) return;
            List<ThingInfo> oldItems;
            // ExecuteTask returns a task that wraps the async lambda's task, so the first await
            // yields the inner task and the second await yields the list.
            oldItems = await await NasUtil.ExecuteTask(async () =>
            {
                return await MyAddDbUtil.GetAllLocalRes(true, DataType.VirtualReality);
            });
            foreach (var item in oldItems)
            {
                var resDetailInfo = (LocalRes)item.ResDetailInfo;
                // A record with no RendererList still needs conversion. A record that has one
                // counts only when OperateType is 1, in which case it also goes into SuccessItems
                // so ConvertOldData skips it. Any other record is left out entirely.
                if (string.IsNullOrEmpty(resDetailInfo.RendererList))
                {
                    Items.Add(item);
                    continue;
                }
                if (resDetailInfo.OperateType != 1) continue;
                Items.Add(item);
                SuccessItems.Add(item);
            }
            // For example, 5 listed records with 2 already converted and none failed give 5 - 2 -
            // 0 = 3.
            RemainCount = Items.Count - SuccessItems.Count - FailItems.Count;
        }

        public async override void Determine()
        {
            if (!await GlobalCache.EnsureLogin()) return;
            // Once a run has finished, the button carries the completion text and the next click
            // only closes the dialog.
            if (DetermineText == "完成")
            {
                await TryCloseAsync(true);
                return;
            }
            if (IsConverting) return;
            try
            {
                DetermineText = "转换中";
                IsConverting = true;
                // The new fields are added before conversion. For enterprise this is one call.
                // Otherwise, on each disk, the database from each of the two PersonalMyAddDbUtil
                // instances (flag false, then true) is updated, but only if it is reported to
                // exist and its resolved file is present.
                if (GlobalCache.IsEnterprise)
                {
                    await new EnterpriseMyAddDbUtil(true).AddNewFields(null);
                }
                else
                {
                    var personalDbUtil = new PersonalMyAddDbUtil(false);
                    var publicDbUtil = new PersonalMyAddDbUtil(true);
                    foreach (var disk in GlobalCache.GetDiskInfos(false))
                    {
                        var diskName = disk.Name;
                        if (personalDbUtil.IsExistDbFile(diskName))
                        {
                            var dbFilePath = await personalDbUtil.GetDbFilePath(diskName, true);
                            if (File.Exists(dbFilePath))
                            {
                                await personalDbUtil.AddNewFields(dbFilePath);
                            }
                        }
                        if (publicDbUtil.IsExistDbFile(diskName))
                        {
                            var dbFilePath = await publicDbUtil.GetDbFilePath(diskName, true);
                            if (File.Exists(dbFilePath))
                            {
                                await publicDbUtil.AddNewFields(dbFilePath);
                            }
                        }
                    }
                }
                // The same double await as in LoadData: the outer await yields the ConvertOldData
                // task, and the inner await waits for the whole conversion.
                await await NasUtil.ExecuteTask<Task>(ConvertOldData);
            }
            catch (Exception ex)
            {
                Utils.OperationLogHelper.LogError(OldDataToNewDataPropertyName, ex);
            }
            finally
            {
                // Runs after success or an exception alike. Every app view model reloads, and the
                // button switches to completion, so an aborted run also ends with the close-only
                // button.
                CoreUtil.ForEachEx(GlobalCache.GetAppViewModel(), t => t.RefreshData());
                DetermineText = "完成";
                IsConverting = false;
            }
        }

        private List<RendererPath> GetPanoRendererPaths(DataType dataType, ThingInfo oldItem, List<RendererTypeInfo> typeInfos)
        {
            var resRelativePath = oldItem.ResDetailInfo.ResRelativePath;
            // Any RendererFlag other than 1 selects number 1 and the "Renderer1" type, and flag 1
            // selects number 2 and "Renderer2". RendererId stays null when no type with that
            // SimpleName is in the list.
            var isUseRenderer1 = oldItem.ResDetailInfo.RendererFlag != 1;
            var rendererPath1 = new RendererPath
            {
                Number = isUseRenderer1 ? 1 : 2,
                RendererId = typeInfos.FirstOrDefault(t => t.SimpleName == (isUseRenderer1 ? "Renderer1" : "Renderer2")) is { } rendererTypeInfo1 ? $"{rendererTypeInfo1.Id}" : default,
                IsMultiPath = false,
                Paths = new()
                {
                    resRelativePath
                },
                StructType = StructType.Empty
            };
            // StructType stays Empty unless the path is a file with at least one compressed entry
            // (CompressPackage) or a directory (Folder). Only the directory case records
            // MaxVersions, taken from the first version path.
            if (File.Exists(resRelativePath))
            {
                if (ConstructUtil.GetCompressEntries(false, resRelativePath).Any())
                {
                    rendererPath1.StructType = StructType.CompressPackage;
                }
            }
            else if (Directory.Exists(resRelativePath))
            {
                rendererPath1.StructType = StructType.Folder;
                var versionDirs = ConstructUtil.GetVersionPaths(dataType, resRelativePath);
                var pathInfo = new PathInfo(resRelativePath, versionDirs.FirstOrDefault() ?? string.Empty);
                rendererPath1.MaxVersions = pathInfo.MaxVersion;
            }
            return new List<RendererPath>
            {
                rendererPath1,
            };
        }

        /// <summary>
        /// Builds candidate paths for renderer numbers 1 and 2 and returns only those that
        /// RendererFlag selects. Flag 0 returns the first, 1 the second, 2 both, and any other
        /// value an empty list.
        /// </summary>
        private List<RendererPath> GetVrRendererPaths(DataType dataType, ThingInfo item, List<RendererTypeInfo> typeInfos)
        {
            var path = item.ResPath;
            // For NovelReading, the second renderer also resolves to "Renderer1". With
            // RendererFlag 2, both paths then look up the same type and the same subfolder.
            var renderer = dataType == DataType.NovelReading ? "Renderer1" : "Renderer2";
            var rendererPaths = new List<RendererPath>();
            // The recursive file list is used both for the exact string match against the stored
            // compress paths and for the file count below.
            var files = Directory.GetFiles(path, "*", SearchOption.AllDirectories).ToList();

            var rendererPath1 = new RendererPath
            {
                Number = 1,
                RendererId = typeInfos.FirstOrDefault(t => t.SimpleName == "Renderer1") is { } rendererTypeInfo1 ? $"{rendererTypeInfo1.Id}" : default
            };
            // MultiPathFlag 1 marks only the first path as multi-path, 2 only the second, and 3
            // both.
            rendererPath1.IsMultiPath = item.ResDetailInfo.MultiPathFlag == 1 || item.ResDetailInfo.MultiPathFlag == 3;
            if (files.Contains(item.ResDetailInfo.VrCompressPath))
            {
                rendererPath1.CompressExt = Path.GetExtension(item.ResDetailInfo.VrCompressPath);
                // For example, 4 images plus 1 archive make 5 files, which is not more than 4 + 1,
                // so the result is CompressPackage. A sixth file gives
                // CompressPackageAndMultiRenderer.
                rendererPath1.StructType = files.Count > item.ImageList.Count + 1 ? StructType.CompressPackageAndMultiRenderer : StructType.CompressPackage;
            }
            else
            {
                rendererPath1.StructType = StructType.Folder;
            }

            var rendererPath2 = new RendererPath
            {
                Number = 2,
                RendererId = typeInfos.FirstOrDefault(t => t.SimpleName == renderer) is { } rendererTypeInfo2 ? $"{rendererTypeInfo2.Id}" : default
            };
            rendererPath2.IsMultiPath = item.ResDetailInfo.MultiPathFlag == 2 || item.ResDetailInfo.MultiPathFlag == 3;
            if (files.Contains(item.ResDetailInfo.CrCompressPath))
            {
                rendererPath2.CompressExt = Path.GetExtension(item.ResDetailInfo.CrCompressPath);
                rendererPath2.StructType = files.Count > item.ImageList.Count + 1 ? StructType.CompressPackageAndMultiRenderer : StructType.CompressPackage;
            }
            else
            {
                rendererPath2.StructType = StructType.Folder;
            }

            if (item.ResDetailInfo.RendererFlag == 0)
            {
                rendererPaths.Add(rendererPath1);
            }
            else if (item.ResDetailInfo.RendererFlag == 1)
            {
                rendererPaths.Add(rendererPath2);
            }
            else if (item.ResDetailInfo.RendererFlag == 2)
            {
                rendererPaths.Add(rendererPath1);
                rendererPaths.Add(rendererPath2);
            }

            foreach (var rendererPath in rendererPaths)
            {
                var curRenderer = rendererPath == rendererPath1 ? "Renderer1" : renderer;
                if (rendererPath.StructType is StructType.Folder or StructType.FolderAndCompressPackage)
                {
                    // With both renderers present, versions are read from the renderer-named
                    // subfolder, otherwise from the resource root.
                    var resRelateivePath = item.ResDetailInfo.RendererFlag == 2 ? Path.Combine(path, curRenderer) : path;
                    if (rendererPath.IsMultiPath)
                    {
                        // Each top-level subdirectory contributes its own maximum version. For
                        // example, three subdirectories give three comma-separated entries in
                        // enumeration order.
                        var versions = new List<string>();
                        var dirs = Directory.GetDirectories(resRelateivePath, "*", SearchOption.TopDirectoryOnly);
                        foreach (var dir in dirs)
                        {
                            var versionDirs = ConstructUtil.GetVersionPaths(dataType, dir);
                            var pathInfo = new PathInfo(dir, versionDirs.FirstOrDefault() ?? string.Empty);
                            versions.Add(pathInfo.MaxVersion);
                        }
                        rendererPath.MaxVersions = string.Join(',', versions);
                    }
                    else
                    {
                        var versionDirs = ConstructUtil.GetVersionPaths(dataType, resRelateivePath);
                        var pathInfo = new PathInfo(resRelateivePath, versionDirs.FirstOrDefault() ?? string.Empty);
                        rendererPath.MaxVersions = pathInfo.MaxVersion;
                    }
                }
            }

            return rendererPaths;
        }

        /// <summary>
        /// Nothing opens unless the tip dialog returns true. The conversion dialog then opens
        /// modally at 550 by 260 and cannot be resized.
        /// </summary>
        public static async void Show()
        {
            if (!await OldDataToNewDataTipViewModel.Show()) return;
            var settings = new Dictionary<string, object>
            {
                ["Height"] = 260, //窗口长度
                ["Width"] = 550, //窗口宽度
                ["ResizeMode"] = ResizeMode.NoResize, //窗口是否可调整大小
            };
            var viewModel = new OldDataToNewDataViewModel();
            await IoC.Get<IWindowManager>().ShowDialogAsync(viewModel, null, settings);
        }

        private async Task ConvertOldData()
        {
            // Caches renderer types per DataType, so GetRendererTypeList runs once per type, not
            // once per record.
            var rendererTypeInfos = new Dictionary<DataType, List<RendererTypeInfo>>();
            foreach (var item in Items)
            {
                // Records already converted, from LoadData or an earlier run, are skipped, so
                // running again only retries the rest.
                if (SuccessItems.Contains(item)) continue;
                try
                {
                    var resDetailInfo = (LocalRes)item.ResDetailInfo;
                    var resRelativePath = resDetailInfo.ResRelativePath;
                    ConvertMsg = resRelativePath;
                    if (!item.IsRelated)
                    {
                        FailItems.Add(item);
                        ConvertFail($"资源未关联:{resRelativePath}");
                        continue;
                    }

                    // dataType keeps the original type even after ResType is changed below, so the
                    // later image and renderer-folder branches still follow the original type.
                    var dataType = (DataType)resDetailInfo.ResType;
                    if (!rendererTypeInfos.ContainsKey(dataType)) rendererTypeInfos[dataType] = GlobalCache.GetRendererTypeList(dataType, true);
                    var typeInfo = rendererTypeInfos[dataType];

                    var rendererPaths = new List<RendererPath>();
                    if (dataType == DataType.PanoramicTour)
                    {
                        rendererPaths.AddRange(GetPanoRendererPaths(dataType, item, typeInfo));
                    }
                    else
                    {
                        rendererPaths.AddRange(GetVrRendererPaths(dataType, item, typeInfo));
                    }
                    // OperateType and RendererList are set before pushing, so the pushed info
                    // already carries the new format. They are rolled back only if ModifyRes
                    // reports problems.
                    resDetailInfo.OperateType = 1;
                    resDetailInfo.RendererList = JsonHelper.JsonSerializer(rendererPaths);

                    if (dataType == DataType.PanoramicTour)
                    {
                        if (!GlobalCache.IsEnterprise && string.IsNullOrEmpty(resDetailInfo.PanoramaId))
                        {
                            resDetailInfo.PanoramaId = resDetailInfo.ResDescription;
                        }
                        // PanoramicTour records are stored as VirtualReality from here on. Outside
                        // enterprise mode, an empty PanoramaId is first filled from
                        // ResDescription.
                        resDetailInfo.ResType = (int)DataType.VirtualReality;
                    }

                    var imgs = new List<ImageInfo>();
                    foreach (var img in item.ImageList)
                    {
                        if (File.Exists(img.ImageRelativePath))
                        {
                            imgs.Add(new ImageInfo(img));
                        }
                    }
                    // Only when no listed image file exists does the code build new images. For
                    // VirtualReality and NovelReading it takes cover images found under each
                    // version path. Any type with no covers falls back to default.png. The first
                    // image added is the cover.
                    if (!imgs.Any())
                    {
                        var imgPaths = new List<string>();
                        if (dataType == DataType.VirtualReality || dataType == DataType.NovelReading)
                        {
                            foreach (var versionPath in ConstructUtil.GetVersionPaths(dataType, resRelativePath))
                            {
                                var coverPath = ConstructUtil.GetCoverImagePath(versionPath);
                                if (string.IsNullOrEmpty(coverPath)) continue;
                                imgPaths.Add(coverPath);
                            }
                        }
                        if (!imgPaths.Any())
                        {
                            imgPaths.Add(Path.Combine(GlobalCache.LocalManagementImageDir, "default.png"));
                        }
                        foreach (var imgPath in imgPaths)
                        {
                            var imageInfo = new ImageInfo(imgPath);
                            if (!imgs.Any()) imageInfo.IsCover = true;
                            imgs.Add(imageInfo);
                        }
                    }

                    if (!await SyncResUtil.PushResInfo(item.IsRelated, resDetailInfo, imgs, resRelativePath, false))
                    {
                        FailItems.Add(item);
                        ConvertFail(resRelativePath, new Exception("推送资源信息失败"));
                        continue;
                    }

                    // Any entry returned by ModifyRes is treated as a failure, and the in-memory
                    // conversion fields are reset.
                    if ((await MyAddDbUtil.ModifyRes(item)).Any())
                    {
                        resDetailInfo.OperateType = 0;
                        resDetailInfo.RendererList = null;
                        FailItems.Add(item);
                        ConvertFail(resRelativePath, new Exception("更新资源数据失败"));
                        continue;
                    }

                    // With both renderers, each renderer folder that exists is converted in turn,
                    // and the first failure stops this record.
                    if (resDetailInfo.RendererFlag == 2)
                    {
                        var rendererDir1 = Path.Combine(item.ResPath, "Renderer1");
                        if (Directory.Exists(rendererDir1) && !ConstructUtil.ConvertRendererDir(rendererDir1, "RendererDir1"))
                        {
                            FailItems.Add(item);
                            ConvertFail(resRelativePath, new Exception($"资源{rendererDir1}的渲染器目录转换失败"));
                            continue;
                        }
                        var rendererDir2 = Path.Combine(item.ResPath, dataType != DataType.NovelReading ? "Renderer2" : "Renderer1");
                        if (Directory.Exists(rendererDir2) && !ConstructUtil.ConvertRendererDir(rendererDir2, "RendererDir2"))
                        {
                            FailItems.Add(item);
                            ConvertFail(resRelativePath, new Exception($"资源{rendererDir2}的渲染器目录转换失败"));
                            continue;
                        }
                    }

                    SuccessItems.Add(item);
                }
                catch (Exception ex)
                {
                    FailItems.Add(item);
                    ConvertFail(item.ResDetailInfo.ResRelativePath, ex);
                }
                finally
                {
                    // The finally block also runs after each continue, so the count updates for
                    // every record, whichever way it ended.
                    RemainCount = Items.Count - SuccessItems.Count - FailItems.Count;
                }
            }
            ConvertMsg = "转换完成,";
            if (FailItems.Any())
            {
                ConvertMsg += $"转换失败{FailItems.Count}个,";
            }
            // A single success clears the old-data count and stores true under the tip's cache
            // key, even if other records failed.
            if (SuccessItems.Any())
            {
                GlobalCache.ExistOldDataCount = 0;
                GlobalCache.SetCache(OldDataToNewDataTipViewModel.CacheKey, true.ToString());
            }
        }

        /// <summary>
        /// Writes one log entry for a failed record: a timestamped line with the path, the
        /// exception message if there is one, and a fixed note. Unconverted records pass their
        /// message as relPath with no exception.
        /// </summary>
        private void ConvertFail(string relPath, Exception ex = null)
        {
            try
            {
                var msgs = new List<string>() { $"{DateTime.Now} 数据内容{relPath}" };
                if (ex != null)
                {
                    msgs.Add(ex.Message);
                }
                msgs.Add("2.0资源未被删除");
                OperationLogHelper.Log(OldDataToNewDataPropertyName, msgs, "2.0转3.0失败");
            }
            catch (Exception exOp)
            {
                Utils.OperationLogHelper.LogError(OldDataToNewDataPropertyName, exOp);
            }
        }

        public void OpenFailLog()
        {
            // Opens the same log that ConvertFail writes to, using the shared key.
            OperationLogHelper.Open(OldDataToNewDataPropertyName);
        }
    }
}
