/*
 * Builds the right-click menu for one resource or for a checked selection, and runs the actions
 * behind the renderer-structure entries. InitializeMenuItems reads ResInfo and returns early for
 * message items or when classify permission is missing. Otherwise it sets enabled flags from the
 * online state and fills the four renderer collections. Online resources get one entry per
 * collection, driven by whether the folder and package exist on disk. Offline resources get up to
 * three numbered renderer entries per collection. OpenMaxWithModel and UpdateRendererStructAsync
 * each hand LockAsync a check delegate and an action delegate, under a name built from Assembly
 * and the menu title.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Views.V2.Root.RightMenu;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 构建右键菜单项
        /// </summary>
        private void InitializeMenuItems()
        {
            // Returns before IsShowMenu is set to true, so message entries get no menu state.
            if (ResInfo.IsShowMessage)
            {
                return;
            }

            // Without classify permission the method also leaves before IsShowMenu is set.
            if (!PermissionUtil.IsCanUseClassify(ResInfo, true))
            {
                return;
            }

            IsShowMenu = true;

            // This one result picks both the selection of LookNasCacheSourceFileModel and which
            // resource string labels LookSourceFileModel.
            if (SingletonHolder19.Slot1())
            {
                SetIsSelected(LookNasCacheSourceFileModel, true);
                LookSourceFileModel.Name = GetResourceString(26886);
            }
            else
            {
                SetIsSelected(LookNasCacheSourceFileModel, false);
                LookSourceFileModel.Name = GetResourceString(26498);
            }

            // 以图查图菜单项
            foreach (var version in MaxVersionProvider.GetVersions())
            {
                // Item1 gives both the entry id and the number formatted into its label, and Item2
                // is passed through unchanged. Each entry is also tied to whether the resource has
                // a source file.
                MaxVersionItems.Add(new CommonModel(version.Item1, string.Format(GetResourceString(26908), version.Item1), true, ResInfo.IsHaveSourceFile, version.Item2, null));
            }

            // Online actions use this flag directly and cloud upload/delete use its inverse. For
            // example, IsOnline true enables collect, convert and recycle, and disables upload and
            // delete-cloud.
            var defaultEnableYun = ResInfo.IsOnline;

            // 单个素材操作
            CollectMgntModel.IsEnabled = defaultEnableYun;
            ModifyModel.IsEnabled = true;
            ConvertMyAddModel.IsEnabled = defaultEnableYun;
            ExportModel.IsEnabled = true;
            // Panorama entries start disabled; only the local-with-source branch further down can
            // enable them.
            CompositePanoramaModel.IsEnabled = false;
            EditPanoramaModel.IsEnabled = false;
            UploadToCloudModel.IsEnabled = !defaultEnableYun;
            // Delete-cloud needs the resource to be offline and ShowsCloudIcon to return true.
            DeleteCloudModel.IsEnabled = !defaultEnableYun && ShowsCloudIcon(ResInfo);
            MoveToRecycleModel.IsEnabled = defaultEnableYun;
            DeleteSourceFileModel.IsEnabled = true;
            IsShowOnlineFuncBtn = defaultEnableYun;

            // Online resources get one id-0 entry in each collection. Entries are added before
            // their enabled state is decided.
            if (ResInfo.IsOnline)
            {
                var folderItem = new CommonModel(0, GetResourceString(26934), true, false, null, null);
                var rarItem = new CommonModel(0, GetResourceString(26952), true, false, null, null);
                var compressItem = new CommonModel(0, GetResourceString(26970), true, false, null, null);
                var decompressItem = new CommonModel(0, GetResourceString(26988), true, false, null, null);

                RendererFolderItems.Add(folderItem);
                RendererRarItems.Add(rarItem);
                CompressionItems.Add(compressItem);
                DecompressItems.Add(decompressItem);

                // With no source file, the four entries stay added but carry no data, no package
                // path and no enabled state set here.
                if (!ResInfo.IsHaveSourceFile)
                {
                    return;
                }

                var directory = Path.GetDirectoryName(ResInfo.ResPath) ?? "";
                var fileName = Path.GetFileNameWithoutExtension(ResInfo.ResPath);
                // The package sits beside ResPath: directory, file name without extension, then a
                // resource-string suffix. For example, "D:\res\a.b" gives "D:\res\a" plus that
                // suffix.
                var packagePath = Path.Combine(directory, fileName + GetResourceString(27006));
                var isExistPackage = File.Exists(packagePath);
                // ResPath itself is tested as a directory, so an unpacked resource is one whose
                // path is a folder.
                var isExistFolder = Directory.Exists(ResInfo.ResPath);

                // Folder and package both present enable the two output entries. Only the folder
                // enables compress, and only the package enables decompress. If neither exists,
                // all four entries are disabled.
                folderItem.IsEnabled = isExistPackage && isExistFolder;
                rarItem.IsEnabled = isExistPackage && isExistFolder;
                compressItem.IsEnabled = isExistFolder && !isExistPackage;
                decompressItem.IsEnabled = !isExistFolder && isExistPackage;

                // Each entry carries ResPath through SetData and the package path in ExtraData, so
                // a click handler has both.
                SetData(folderItem, ResInfo.ResPath);
                folderItem.ExtraData = packagePath;
                SetData(rarItem, ResInfo.ResPath);
                rarItem.ExtraData = packagePath;
                SetData(compressItem, ResInfo.ResPath);
                compressItem.ExtraData = packagePath;
                SetData(decompressItem, ResInfo.ResPath);
                decompressItem.ExtraData = packagePath;

                // Online resources never reach the numbered renderer entries below.
                return;
            }

            // Composite depends on CanCompositePanorama and edit on IsPanoramaThing, and both
            // apply only to local data that has a source file.
            if (DataType == DataType.Local && ResInfo.IsHaveSourceFile)
            {
                CompositePanoramaModel.IsEnabled = CanCompositePanorama();
                EditPanoramaModel.IsEnabled = IsPanoramaThing(ResInfo);
            }

            #region 多层次菜单：输出文件格式菜单集合、输出到压缩包的文件格式菜单集合

            // IsOnline is always false here, so this fetches the offline renderer types for the
            // current DataType.
            var renderers = GlobalCache.GetRendererTypeList(ResInfo.IsOnline, DataType);

            var matcher = new RendererNumberMatcher();
            // The matcher's ExpectedNumber is the loop variable, so MatchesNumber is used with 1,
            // then 2, then 3. Each collection gets at most three entries.
            for (matcher.ExpectedNumber = 1; matcher.ExpectedNumber <= 3; matcher.ExpectedNumber++)
            {
                // This test does not depend on the number. When it fails, all three passes skip
                // and no numbered entries are added.
                if (ResInfo.IsRelated || !ResInfo.IsHaveSourceFile)
                {
                    continue;
                }

                var lookup = new RendererLookupState();
                lookup.Path = ResInfo.RendererList.FirstOrDefault(matcher.MatchesNumber);
                // A missing number skips only that pass. For example, paths numbered 1 and 3 give
                // two entries per collection.
                if (lookup.Path == null)
                {
                    continue;
                }

                // MatchesRendererType is a method of lookup, so lookup.Path has to be set before
                // this search.
                var rendererType = renderers.FirstOrDefault(lookup.MatchesRendererType);
                if (rendererType == null)
                {
                    continue;
                }

                // The label is built from the number and the renderer's SimpleName, then wrapped
                // per action in prefix and suffix resource strings.
                var displayName = string.Format(GetResourceString(27016), matcher.ExpectedNumber, rendererType.SimpleName);

                // 输出到文件菜单
                var folderItem = new CommonModel(rendererType.Id, GetResourceString(27042) + displayName + GetResourceString(27050), true, false, matcher.ExpectedNumber, null);
                // FolderAndCompressPackage enables both output entries, Folder enables compress,
                // and CompressPackage enables decompress. Any other type leaves all four disabled.
                folderItem.IsEnabled = lookup.Path.StructType == StructType.FolderAndCompressPackage;

                // 输出到压缩包菜单
                var rarItem = new CommonModel(rendererType.Id, GetResourceString(27042) + displayName + GetResourceString(27060), true, false, matcher.ExpectedNumber, null);
                rarItem.IsEnabled = lookup.Path.StructType == StructType.FolderAndCompressPackage;

                // 压缩菜单
                var compressItem = new CommonModel(rendererType.Id, GetResourceString(27070) + displayName + GetResourceString(27050), true, false, matcher.ExpectedNumber, null);
                compressItem.IsEnabled = lookup.Path.StructType == StructType.Folder;

                // 解压菜单
                var decompressItem = new CommonModel(rendererType.Id, GetResourceString(27078) + displayName + GetResourceString(27060), true, false, matcher.ExpectedNumber, null);
                decompressItem.IsEnabled = lookup.Path.StructType == StructType.CompressPackage;

                // All four collections get entries in the same order, so the same position refers
                // to the same renderer number in each.
                RendererFolderItems.Add(folderItem);
                RendererRarItems.Add(rarItem);
                CompressionItems.Add(compressItem);
                DecompressItems.Add(decompressItem);
            }

            #endregion
        }

        /// <summary>
        /// 勾选模式下的菜单操作
        /// </summary>
        private void UpdateMultipleMenuState()
        {
            // Permission is checked for the whole selection. Without it, IsShowMultipleMenu is not
            // set and no flags change.
            if (!PermissionUtil.IsCanUseClassify(ResInfos))
            {
                return;
            }

            IsShowMultipleMenu = true;

            // A mixed selection makes both flags true and enables both groups. An empty selection
            // makes both false and disables every entry below.
            var isAnyOnline = ResInfos.Any(d => d.IsOnline);
            var isAnyOffline = ResInfos.Any(d => !d.IsOnline);

            // Love, compare and collect need at least one online item.
            LoveManyModel.IsEnabled = isAnyOnline;
            CompareManyModel.IsEnabled = isAnyOnline;
            CollectManyModel.IsEnabled = isAnyOnline;
            // Style, name, classify and upload need at least one offline item.
            EditStyleManyModel.IsEnabled = isAnyOffline;
            EditNameManyModel.IsEnabled = isAnyOffline;

            EditClassifyManyModel.IsEnabled = isAnyOffline;

            UploadToCloudManyModel.IsEnabled = isAnyOffline;
        }

        /// <summary>
        /// 构建右键菜单项
        /// </summary>
        private void UpdateOnlineNotDownMenu()
        {
            // 收集箱操作
            IsShowOnlineNotDownResMenu = true;
            // For online resources that are not downloaded, collect is the only entry enabled
            // here.
            CollectMgntModel.IsEnabled = true;
        }

        #region 多层次菜单：根据注册信息获取以图查图菜单内容

        /// <summary>
        /// 以图查图方法并发控制
        /// </summary>
        /// <param name="info"></param>
        public async void OpenMaxWithModel(CommonModel info)
        {
            // maxNo is set inside the check delegate and read by the action delegate. If the check
            // never runs, the action passes -1.
            var maxNo = -1;
            const string title = "以图查图";
            var name = $"{Assembly}_{title}";
            await this.LockAsync(
                //case
                () =>
                {
                    var renderers = ResInfo.RendererList.Where(d => d.StructType == StructType.Folder).ToList();
                    var folderCount = renderers.Count;
                    if (folderCount > 0)
                    {
                        // Example: exactly six folder renderers give 2; any other positive count,
                        // such as 5 or 7, gives 4.
                        maxNo = folderCount == 6 ? 2 : 4;
                    }
                    else
                    {
                        // This looks only at files directly inside ResPath for an extension in
                        // MaterialExtList: a match gives 1, none gives 6. EnumerateFiles throws if
                        // ResPath is not an existing directory.
                        var exists = Directory.EnumerateFiles(ResInfo.ResPath).Select(Path.GetExtension).Where(ext => FileExtHelper.MaterialExtList.Contains(ext)).Any();
                        if (exists)
                        {
                            maxNo = 1;
                        }
                        else
                        {
                            maxNo = 6;
                        }
                    }

                    // The check always returns true; its work is the side effect on maxNo.
                    return true;
                },
                //else
                () =>
                {
                    // OpenMax receives the clicked model, the computed number and the fixed title.
                    OpenMax(info, maxNo, title);

                    return true;
                },
                //name
                name
            );
        }

        #endregion

        #region 构建右键菜单子项点击事件

        /// <summary>
        /// xml注册的菜单，
        ///     1、以图查图调用AE开缓存
        ///     2、单一菜单项操作类型
        /// </summary>
        /// <param name="title">菜单项标题</param>
        /// <param name="renderer">菜单项对应的路径对象</param>
        /// <param name="newValue">构建类型</param>
        /// <returns></returns>
        private async Task UpdateRendererStructAsync(string title, RendererPath renderer, StructType newValue)
        {
            // 单一菜单项，并发控制类名称
            var name = $"{Assembly}_{title}";
            // The lock name includes the title, so each menu title gets its own name.
            await this.LockAsync(
                //case
                () =>
                {
                    // The check receives the resource, its parent, and the renderer's real path
                    // and id.
                    return IsCanOperateAsync(ResInfo.ResId, ResInfo.ResPath, ResInfo.ParentResId, ResInfo.ParentResPath, renderer.RealPath, renderer.Id);
                },
                //else
                () =>
                {
                    LightOutput("菜单信息： title(" + title + "): RendererID(" + renderer.Id + "): RealPath(" + renderer.RealPath + "): StructType(" + renderer.StructType.ToDescription() + ")", ResInfo);

                    // UfileAccept data unpacks the structure in place; every other data type opens
                    // RightMenuGui instead.
                    if (DataType == DataType.UfileAccept)
                    {
                        // A compressed package goes to DecompressItemEvent with the requested new
                        // struct type.
                        if (renderer.StructType == StructType.CompressPackage) // 压缩包
                        {
                            LightOutput("点击 解压 菜单项", ResInfo);

                            DecompressItemEvent(title, renderer.RealPath, newValue);
                        }
                        else
                        {
                            LightOutput("点击 解压到原有位置 菜单项", ResInfo);

                            var src = ResInfo.ResPath;
                            var target = "";
                            if (renderer.StructType == StructType.Folder)
                            {
                                // RealPath is cut at the last occurrence of the Folder marker
                                // string and ".t" is appended. For example, "X"+marker+"Y" becomes
                                // "X.t". If the marker is absent, LastIndexOf gives -1 and
                                // Substring throws.
                                target = $"{renderer.RealPath.Substring(0, renderer.RealPath.LastIndexOf(GetStructType(StructType.Folder)))}.t";
                            }
                            else
                            {
                                target = renderer.RealPath;
                            }

                            // An existing target shows a message and returns false from the
                            // action, before any backup or batch runs.
                            if (File.Exists(target))
                            {
                                LightOutput($"输出已存在 结构 {target}", ResInfo);

                                Utils.Common.InfoWindow($"提示信息", $@"
【{target}】
该素材路径内已存在.t部件!
如覆盖它，请删除后再试.
", "覆盖选项<F>");

                                return false;
                            }


                            LightOutput($"解压到原有位置时参数  renderer.StructType（{renderer.StructType}）این النوع" +
                    $" src（{src}）and " +
                    $"target（{target})", ResInfo);

                            // Only SourcePath is set, and it is the resource path, not the
                            // renderer path.
                            var parameters = new BackupFileParameterModel()
                            {
                                SourcePath = src
                            };

                            LightOutput($"解压到原有位置时参数2 {parameters.ToJson()}", ResInfo);

                            // 复制压缩包
                            FileManagementAttribute.Backup(parameters, (obj) =>
                            {
                                // The batch runs with the target and the path that Backup supplies
                                // as NewPath. That file is then deleted, and the batch output is
                                // returned to Backup.
                                var output = ExecutionUtil.FileExecuteBat(target, obj.NewPath);
                                FileSystemUtil.DeleteFile(obj.NewPath);

                                return output;
                            });
                        }
                    }
                    else
                    {
                        LightOutput($"输出菜单项操作", ResInfo);

                        // The false argument and the callback go to RightMenuGui.Start, which
                        // receives the renderer path, the requested struct type and the resource
                        // identity.
                        RightMenuGui.Start(title,
                            renderer.RealPath,
                            newValue,
                            ResInfo.ResId,
                            ResInfo.ResPath,
                            false,
                            (msg) =>
                            {
                                // A blank or whitespace msg starts nothing. Otherwise msg is used
                                // as the renderer type id for a batch output.
                                if (!string.IsNullOrWhiteSpace(msg))
                                {
                                    LightOutput($"点击导出按钮更新 输出结构 {msg}", ResInfo);

                                    var param = new batchOutputCollectBgModel()
                                    {
                                        resId = ResInfo.ResId,
                                        resPath = ResInfo.ResPath,
                                        rendererTypeId = msg
                                    };

                                    param.cacheFilesParam = new FilesParam();
                                    // The cache list gets a single file, looked up by resource id,
                                    // renderer type id and resource path.
                                    param.cacheFilesParam.Files.Add(CacheFileObject.GetFile(param.resId, param.rendererTypeId, param.resPath));

                                    LightOutput($"点击导出按钮更新 输出结构  {param.ToJson()}", ResInfo);

                                    AeAttribute.BatchOutputTask(param);
                                }
                            });
                    }

                    // On every path except the existing-target case, the action returns true.
                    return true;
                },
                //name
                name
            );
        }

        #endregion
    }
}
