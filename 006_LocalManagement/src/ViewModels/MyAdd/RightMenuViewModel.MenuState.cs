/*
 * Builds the context-menu state for a single selected resource, a multi-selection, or an offline
 * resource that has not been downloaded. Each Apply method works in the same way: it checks
 * permission, turns on the visibility flag for its menu, then sets IsEnabled on the menu models
 * and appends CommonModel entries to the submenu collections. For a single resource, whether it is
 * online and whether its source files exist on disk decide which renderer folder, archive,
 * compress and decompress entries are enabled.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using System.IO;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// Returns early, leaving IsShowMenu unchanged, when a message is shown for the resource or
        /// the classify permission fails. This method only appends to the item collections and
        /// never clears them first.
        /// </summary>
        private void ApplyResourceMenuState()
        {
            if (GetShowMessage(ResInfo))
            {
                return;
            }
            if (!PermissionUtil.IsCanUseClassify(ResInfo, true))
            {
                return;
            }
            IsShowMenu = true;

            // 查看源文件
            if (GlobalCache.IsNasMode)
            {
                // In NAS mode the NAS-cache lookup entry is selected and the plain lookup entry is
                // relabelled; outside NAS mode the selection is cleared and the other label is
                // used.
                SetIsSelected(LookNasCacheSourceFileModel, true);
                LookSourceFileModel.Name = ResourceStrings.ResourceLookup.GetResource(21804);
            }
            else
            {
                SetIsSelected(LookNasCacheSourceFileModel, false);
                LookSourceFileModel.Name = ResourceStrings.ResourceLookup.GetResource(21408);
            }

            // Adds one entry per DefaultMaxInfo record, using MaxVersion converted to int as both
            // the id and the number in the label, with MaxPath attached. Each entry receives the
            // same has-source-file flag.
            var maxVersionList = GlobalData.DefaultMaxInfo.Select(t => System.Tuple.Create(System.Convert.ToInt32(t.MaxVersion), t.MaxPath));
            foreach (var item in maxVersionList)
            {
                MaxVersionItems.Add(new CommonModel(
                    item.Item1,
                    string.Format(ResourceStrings.ResourceLookup.GetResource(21826), item.Item1),
                    true,
                    GetHasSourceFile(ResInfo),
                    item.Item2,
                    null
                ));
            }

            // Online and local resources enable complementary actions: collect, convert and
            // recycle need an online resource, while upload needs a local one.
            var isOnline = ResInfo.IsOnline;
            CollectMgntModel.IsEnabled = isOnline;
            ModifyModel.IsEnabled = true;
            ConvertMyAddModel.IsEnabled = isOnline;
            ExportModel.IsEnabled = true;
            CompositePanoramaModel.IsEnabled = false;
            EditPanoramaModel.IsEnabled = false;

            UploadToCloudModel.IsEnabled = !isOnline;

            //删除云端
            DeleteCloudModel.IsEnabled = !isOnline && ResInfo.IsShowCloudIcon;

            MoveToRecycleModel.IsEnabled = isOnline;
            DeleteSourceFileModel.IsEnabled = true;
            IsShowOnlineFuncBtn = isOnline;

            // Online resources get a single id-0 entry in each of the four submenus instead of one
            // per renderer type, and the method returns at the end of this block, so the panorama
            // and renderer steps below run only for resources that are not online.
            if (ResInfo.IsOnline)
            {
                var folderModel = new CommonModel(0, ResourceStrings.ResourceLookup.GetResource(21852), true, false, null, null);
                var rarModel = new CommonModel(0, ResourceStrings.ResourceLookup.GetResource(21870), true, false, null, null);
                var compressModel = new CommonModel(0, ResourceStrings.ResourceLookup.GetResource(21888), true, false, null, null);
                var unzipModel = new CommonModel(0, ResourceStrings.ResourceLookup.GetResource(21906), true, false, null, null);

                // 文件夹
                RendererFolderItems.Add(folderModel);
                // 压缩包
                RendererRarItems.Add(rarModel);
                // 压缩功能
                CompressionItems.Add(compressModel);
                // 解压功能
                DecompressItems.Add(unzipModel);

                // Without a source file, the four entries stay as constructed and carry no path
                // data.
                if (!GetHasSourceFile(ResInfo))
                {
                    return;
                }

                string directory = Path.GetDirectoryName(ResInfo.ResPath);
                string name = Path.GetFileNameWithoutExtension(ResInfo.ResPath);
                // Path.GetDirectoryName returns null for a root path, and Path.Combine throws on a
                // null argument, so an empty directory is used instead.
                if (directory == null)
                {
                    directory = "";
                }
                // The target is a file beside ResPath, named after it plus a suffix, while ResPath
                // itself is tested as a folder.
                string targetPath = Path.Combine(directory, name + ResourceStrings.ResourceLookup.GetResource(21924));
                bool hasTarget = File.Exists(targetPath);
                bool hasSource = Directory.Exists(ResInfo.ResPath);

                // For example, if only the folder exists, only compress is enabled; if only the
                // target file exists, only unzip is enabled; if both exist, folder and archive are
                // enabled; if neither exists, all four are disabled.
                folderModel.IsEnabled = hasTarget && hasSource;
                rarModel.IsEnabled = hasTarget && hasSource;
                compressModel.IsEnabled = hasSource && !hasTarget;
                unzipModel.IsEnabled = hasTarget && !hasSource;

                SetData(folderModel, ResInfo.ResPath);
                SetExtraData(folderModel, targetPath);
                SetData(rarModel, ResInfo.ResPath);
                SetExtraData(rarModel, targetPath);
                SetData(compressModel, ResInfo.ResPath);
                SetExtraData(compressModel, targetPath);
                SetData(unzipModel, ResInfo.ResPath);
                SetExtraData(unzipModel, targetPath);
                return;
            }

            // Panorama actions are considered only for 三维 data that has source files.
            if (DataType == DataType.三维 && GetHasSourceFile(ResInfo))
            {
                CompositePanoramaModel.IsEnabled = CanCompositePanorama();
                EditPanoramaModel.IsEnabled = ResInfo.IsPanorama;
            }

            var renderTypeList = GlobalCache.GetRendererTypeList(DataType, true);
            // i is 1-based because it is matched against RendererId and shown in the label;
            // list position i-1 is assumed to line up with renderer type id i.
            for (int i = 1; i <= renderTypeList.Count; i++)
            {
                var type = renderTypeList[i - 1];
                // This condition does not depend on i, so a related resource, or one without
                // source files, gets no renderer entries at all.
                if (GetIsRelated(ResInfo) || !GetHasSourceFile(ResInfo))
                {
                    continue;
                }

                // A renderer type gets entries only when the resource has a renderer whose
                // RendererId equals the position number i.
                var rendererPath = ResInfo.RendererList.FirstOrDefault(r => r.RendererId == i.ToString());
                if (rendererPath == null)
                {
                    continue;
                }

                string typeName = string.Format(ResourceStrings.ResourceLookup.GetResource(21934), i, GetSimpleName(type));

                // 文件夹
                var folder = new CommonModel(type.Id, ResourceStrings.ResourceLookup.GetResource(21960) + typeName + ResourceStrings.ResourceLookup.GetResource(21968), true, false, null, null);
                // 压缩包
                var rar = new CommonModel(type.Id, ResourceStrings.ResourceLookup.GetResource(21960) + typeName + ResourceStrings.ResourceLookup.GetResource(21978), true, false, null, null);
                // 压缩功能
                var compress = new CommonModel(type.Id, ResourceStrings.ResourceLookup.GetResource(21988) + typeName + ResourceStrings.ResourceLookup.GetResource(21968), true, false, null, null);
                // 解压功能
                var unzip = new CommonModel(type.Id, ResourceStrings.ResourceLookup.GetResource(21996) + typeName + ResourceStrings.ResourceLookup.GetResource(21978), true, false, null, null);

                // The four entries are added before rendererType is resolved. If that lookup
                // fails, they stay in the lists with their first labels and their initial enabled
                // state.
                RendererFolderItems.Add(folder);
                RendererRarItems.Add(rar);
                CompressionItems.Add(compress);
                DecompressItems.Add(unzip);

                // The type is looked up again by Id rather than by position, so the label and Id
                // can come from a different list element than type if Ids do not match positions.
                var rendererType = renderTypeList.FirstOrDefault(x => x.Id.ToString() == rendererPath.RendererId);
                if (rendererType == null)
                {
                    continue;
                }

                string rendererTypeName = string.Format(ResourceStrings.ResourceLookup.GetResource(21934), i, GetSimpleName(rendererType));

                folder.Id = rendererType.Id;
                folder.Name = ResourceStrings.ResourceLookup.GetResource(21960) + rendererTypeName + ResourceStrings.ResourceLookup.GetResource(21968);
                // Folder and archive entries are enabled only when both forms exist, matching the
                // hasTarget && hasSource rule in the online branch.
                folder.IsEnabled = GetStructType(rendererPath) == StructType.FolderAndCompressPackage;

                rar.Id = rendererType.Id;
                rar.Name = ResourceStrings.ResourceLookup.GetResource(21960) + rendererTypeName + ResourceStrings.ResourceLookup.GetResource(21978);
                rar.IsEnabled = GetStructType(rendererPath) == StructType.FolderAndCompressPackage;

                compress.Id = rendererType.Id;
                compress.Name = ResourceStrings.ResourceLookup.GetResource(21988) + rendererTypeName + ResourceStrings.ResourceLookup.GetResource(21968);
                // Compress is enabled for a folder-only structure and unzip for a package-only
                // one.
                compress.IsEnabled = GetStructType(rendererPath) == StructType.Folder;

                unzip.Id = rendererType.Id;
                unzip.Name = ResourceStrings.ResourceLookup.GetResource(21996) + rendererTypeName + ResourceStrings.ResourceLookup.GetResource(21978);
                unzip.IsEnabled = GetStructType(rendererPath) == StructType.CompressPackage;
            }
        }

        // 缩略图多选菜单
        private void ApplyMultipleMenuState()
        {
            // 是否显示多选菜单
            if (!PermissionUtil.IsCanUseClassify(ResInfos))
            {
                return;
            }
            IsShowMultipleMenu = true;

            // Both groups can be enabled at once for a mixed selection. An empty selection that
            // passes the permission check enables nothing.
            var hasOnline = ResInfos.Any(x => x.IsOnline);
            var hasLocal = ResInfos.Any(x => !x.IsOnline);
            // Like, compare and collect need at least one online item.
            LoveManyModel.IsEnabled = hasOnline;
            CompareManyModel.IsEnabled = hasOnline;
            CollectManyModel.IsEnabled = hasOnline;
            // The edit and upload actions need at least one local item.
            EditStyleManyModel.IsEnabled = hasLocal;
            EditNameManyModel.IsEnabled = hasLocal;
            EditClassifyManyModel.IsEnabled = hasLocal;
            UploadToCloudManyModel.IsEnabled = hasLocal;
        }

        private void ApplyOfflineResMenuState()
        {
            // Collect is enabled unconditionally for an offline resource that has not been
            // downloaded, with no permission check here.
            CollectMgntModel.IsEnabled = true;
            IsShowOnlineNotDownResMenu = true;
        }
    }
}
