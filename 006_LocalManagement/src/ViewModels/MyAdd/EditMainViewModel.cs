/*
 * Drives the edit dialog for a locally stored resource. Show opens it only for offline resources
 * that have source files. LoadData then pulls the resource detail from the API and builds a
 * TextViewModel, plus a FileViewModel for types that have render files. ConfirmModify checks login
 * and permission, then runs ExecuteModify. ExecuteModify writes changed fields to the database,
 * rebuilds the resource folder when files changed, replaces images and pushes text and cover
 * changes to the cloud. _resInfo is the shared in-memory record that every step reads and updates,
 * and ExecuteModify needs ResApiInfo, set by LoadData, to do anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using PelneZa.ViewModels.Detail;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Single;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// Each instance edits exactly one ThingInfo, fixed at construction; the sub view models are
    /// rebuilt on every LoadData call.
    /// </summary>
    public class EditMainViewModel : ScreenEx
    {
        #region 字段

        /// <summary>
        /// 本地库存模型
        /// </summary>
        private readonly ThingInfo _resInfo;

        /// <summary>
        /// 接口返回的数据
        /// </summary>
        private PullResApiInfo _resApiInfo;

        #endregion

        #region 属性

        /// <summary>
        /// 本地库存模型
        /// </summary>
        private ThingInfo ResInfo => _resInfo;

        /// <summary>
        /// 接口返回的数据
        /// </summary>
        private PullResApiInfo ResApiInfo
        {
            get => _resApiInfo;
            set => _resApiInfo = value;
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType DataType => (DataType) ResInfo.ResDetailInfo.ResType;

        private TextViewModel _textViewModel;

        /// <summary>
        /// 文本库存数据集合
        /// </summary>
        public TextViewModel TextViewModel
        {
            get => _textViewModel;
            set => Set(ref _textViewModel, value);
        }

        private FileViewModel _fileViewModel;

        /// <summary>
        /// 文件渲染列表
        /// </summary>
        public FileViewModel FileViewModel
        {
            get => _fileViewModel;
            set => Set(ref _fileViewModel, value);
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// DataType is read from ResInfo.ResDetailInfo.ResType here, so ResDetailInfo must already
        /// be set when the dialog is created.
        /// </summary>
        public EditMainViewModel(ThingInfo resInfo)
        {
            _resInfo = resInfo;
            DisplayName = $"{DataType.GetDescription()}修改";
        }

        /// <summary>
        /// 加载详情数据
        /// </summary>
        public override async void LoadData()
        {
            // On a failed NAS check nothing is built, so ResApiInfo stays null and ExecuteModify
            // later refuses to run.
            if (!GlobalCache.IsSuccessConnectNas(this))
                return;

            // The detail is fetched by the resource's ll_id; a null result stops loading before
            // either sub view model exists.
            ResApiInfo = await MyAddApi.GetMyAddApi().PullLocalResInfoAsync(ResInfo.ResApiInfo.ll_id);

            if (ResApiInfo == null)
            {
                GlobalInfo.Tip.ShowCenterTip("获取资源详情失败");
                return;
            }

            // TextViewModel is built for every type, before the type check below, while
            // FileViewModel can stay null; later code therefore reads FileViewModel through
            // null-conditional access.
            TextViewModel = new TextViewModel(DataType);
            TextViewModel.InitModifyData(ResInfo, ResApiInfo);

            // 没有渲染文件的类型
            if (DataType == (DataType) 5 || DataType == (DataType) 20)
                return;

            FileViewModel = new FileViewModel(DataType);

            var resPath = ResInfo.ResPath;

            // 是否有多个渲染
            var isMultiRenderer = ResInfo.RendererList.Count > 1;

            // The renderer types allowed for this DataType; each stored renderer entry is resolved
            // against this list below.
            var rendererTypeList = GlobalCache.GetRendererTypeList(DataType, true);

            foreach (var rendererPath in ResInfo.RendererList)
            {
                // Number is 1-based, so the entry with Number 2 fills Items[1]; a Number outside
                // the range of Items fails on this index.
                var rendererInfo = FileViewModel.Items[rendererPath.Number - 1];
                // Ids are compared as strings; when no type matches, SelRenderer stays null, the
                // path labels get an empty "()" suffix and change detection in ExecuteModify skips
                // the item.
                rendererInfo.SelRenderer = rendererTypeList.FirstOrDefault(t => $"{t.Id}" == rendererPath.RendererId);

                var paths = new List<string>();

                // Related resources keep their own path list, while other resources have their
                // paths rebuilt from the folder layout on disk.
                if (ResInfo.IsRelated)
                {
                    paths.AddRange(rendererPath.Paths);
                }
                else
                {
                    // Several renderers each get the "N_分段" subfolder CopyFiles writes; a single
                    // renderer uses the resource folder itself.
                    var folder = isMultiRenderer
                        ? Path.Combine(resPath, string.Format("{0}_分段", rendererPath.Number))
                        : resPath;

                    if (rendererPath.StructType == StructType.CompressPackage)
                    {
                        // The package file is named after the detail Id plus the renderer's
                        // compress extension, e.g. Id 42 gives "42" followed by that extension
                        // inside the folder.
                        paths.Add(Path.Combine(folder, $"{ResInfo.ResDetailInfo.Id}{rendererPath.GetCompressExt()}"));
                    }
                    else if (rendererPath.StructType == StructType.Folder ||
                             rendererPath.StructType == StructType.FolderAndCompressPackage)
                    {
                        // With IsMultiPath set, every immediate subfolder becomes its own path;
                        // otherwise the folder itself is the single path.
                        if (rendererPath.IsMultiPath)
                            paths.AddRange(Directory.GetDirectories(folder, "*", SearchOption.TopDirectoryOnly));
                        else
                            paths.Add(folder);
                    }
                }

                // 软件版本
                var versions = rendererPath.MaxVersions?.Split(',') ?? Array.Empty<string>();

                // Versions pair with paths by position. For example, MaxVersions "2020,2021" with
                // three paths and renderer value V gives "2020(V)", "2021(V)" and "(V)".
                for (var index = 0; index < paths.Count; index++)
                {
                    var version = versions.Length > index ? versions[index] : "";
                    rendererInfo.Paths.Add(new PathInfo(paths[index],
                        string.Concat(version, "(", rendererInfo.SelRenderer?.Value, ")")));
                }

                // The icon and name come from the last path; with no paths both receive null
                // input, and Name ends up empty.
                rendererInfo.FileExtImage = RendererInfo.GetFileExtImage(paths.LastOrDefault(), DataType);
                rendererInfo.Name = Path.GetFileName(paths.LastOrDefault() ?? "");
                rendererInfo.AnalyseCompress();
            }
        }

        /// <summary>
        /// 确认修改
        /// </summary>
        public async void ConfirmModify()
        {
            // If the login or permission check fails, the dialog stays open with its edits intact.
            if (!await GlobalCache.EnsureLogin())
                return;

            // 访问权限过滤
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Modify, true))
                return;

            // The detail tab refresh below runs once this await returns, whichever way
            // ExecuteModify exited.
            await NasUtil.Execute(ExecuteModify);

            // The local detail is a tab of the detail window (the list opens it there).
            var detailViewModel = IoC.Get<ResDetailMainViewModel>().Items.OfType<DetailViewModel>()
                .FirstOrDefault(t => Equals(t.ResInfo, ResInfo));

            // 刷新最新数据.图片, 文件等
            detailViewModel?.RefreshData();
        }

        /// <summary>
        /// 执行修改
        /// </summary>
        public async Task ExecuteModify()
        {
            // These checks sit before the try/finally, so failing one leaves the dialog open; any
            // failure after that point closes it.
            if (ResApiInfo == null)
            {
                GlobalInfo.Tip.ShowCenterTip("未获取到资源详情, 无法修改");
                return;
            }

            if (!ResInfo.IsLocalResAndHaveSourceFile())
            {
                GlobalInfo.Tip.ShowCenterTip("该资源源文件不存在, 无法修改");
                return;
            }

            var remark = TextViewModel.ResRemark ?? "";
            // The 48 limit counts string Length, that is UTF-16 code units.
            if (remark.Length > 48)
            {
                GlobalInfo.Tip.ShowCenterTip("备注不能超过48个字符");
                return;
            }

            // 是否修改分类
            var isModifyClassify = false;

            // 是否修改渲染器
            var isModifyRenderer = false;

            // 是否修改文本
            var isModifyTextData = TextViewModel.IsModify;

            // 是否修改图片视频
            var isModifyImage = TextViewModel.IsModifyImages;

            // 是否修改了文件
            var isModifyFile = FileViewModel?.IsModify ?? false;

            // When text, files and images are all unchanged, the only change left to detect is the
            // renderer selection. If that is also unchanged, the dialog closes without touching
            // the database.
            if (!isModifyTextData && !isModifyFile && !isModifyImage)
            {
                if (FileViewModel != null)
                {
                    // 旧版
                    var lastRendererList = JsonHelper.JsonDeserialize<List<RendererPath>>(ResInfo.ResDetailInfo.RendererList);

                    // A null result from deserialization skips the comparison, so it counts as no
                    // renderer change.
                    if (lastRendererList != null)
                    {
                        for (var index = 0; index < FileViewModel.Items.Count; index++)
                        {
                            var rendererInfo = FileViewModel.Items[index];

                            // Items without paths are not compared at all.
                            if (!rendererInfo.Paths.Any())
                                continue;

                            // Old entries are matched by position (index + 1 == Number). A missing
                            // old entry makes the comparison differ, which counts as a renderer
                            // change. An item with no renderer selected (its stored id matched no
                            // listed type) is not counted as a change.
                            var lastRenderInfo = lastRendererList.FirstOrDefault(t => t.Number == index + 1);

                            if (rendererInfo.SelRenderer != null && lastRenderInfo?.RendererId != rendererInfo.SelRenderer.Id.ToString())
                            {
                                // One differing item is enough, so the scan stops here.
                                isModifyRenderer = true;
                                break;
                            }
                        }
                    }
                }

                if (!isModifyRenderer)
                {
                    await TryCloseAsync();
                    return;
                }
            }

            // The finally block closes the dialog after any path through the save: early returns,
            // successes and caught exceptions alike.
            try
            {
                try
                {
                    // 数据提交事件
                    var myAddDb = _resInfo.IsOnline
                        ? (IMyAddDb) new EnterpriseMyAddDbUtil(false)
                        : new EnterpriseMyAddSqLiteDb(ResInfo.IsRelated);

                    // 渲染列表详情
                    var rendererPathDic = SingleAddViewModel.GetRendererDic(FileViewModel?.Items.ToList(), ResInfo.IsRelated);

                    // 本地资源类
                    var resBase = (LocalRes) ResInfo.ResDetailInfo;

                    // 旧的渲染列表
                    var lastRendererList = resBase.RendererList;

                    // The classify change has to be measured before ResClassifyId is overwritten
                    // two lines later; after that it would always compare equal.
                    if (isModifyTextData)
                    {
                        isModifyClassify = resBase.ResClassifyId != TextViewModel.SelClassify.Id;

                        resBase.ResName = string.IsNullOrWhiteSpace(TextViewModel.ResName)
                            ? "未命名"
                            : TextViewModel.ResName;
                        resBase.ResClassifyId = Convert.ToInt32(TextViewModel.SelClassify.Id);
                        resBase.StyleId = TextViewModel.SelStyle.Id.ToString();
                        resBase.TagNameList = TagNode.MergeTagName(TextViewModel.Tags.Select(t => t.Name));
                        resBase.Stars = TextViewModel.Stars;
                        resBase.Remark = remark;
                    }

                    // The old JSON is held in lastRendererList so it can be put back if saving or
                    // the folder rename fails.
                    if (isModifyFile || isModifyRenderer)
                        resBase.RendererList = JsonHelper.JsonSerializer(rendererPathDic.Values);

                    // 强制设置为修改时间
                    resBase.UpdateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    // SaveToDb returns the resource folder and the save directory; an empty folder
                    // path counts as failure.
                    var (folderPath, saveDirectory) =
                        await SingleAddViewModel.SaveToDb(myAddDb, null, resBase, null, true, true);

                    if (string.IsNullOrWhiteSpace(folderPath))
                    {
                        // Only the renderer JSON is restored here; the text fields already
                        // assigned keep their new values on resBase.
                        resBase.RendererList = lastRendererList;
                        GlobalInfo.Tip.ShowCenterTip("资源保存失败");
                        return;
                    }

                    // The in-memory record is updated to match the database; related resources
                    // store their paths in relative form.
                    if (isModifyFile || isModifyRenderer)
                    {
                        var rendererList = rendererPathDic.Values.ToList();

                        if (ResInfo.IsRelated)
                        {
                            foreach (var item in rendererList)
                                item.Paths = KuCommonLibrary.PathUtil.GetRelativePaths(item.Paths);
                        }

                        ResInfo.RendererList = rendererList;
                        ResInfo.RefreshMaxInfo();
                        ResInfo.UpdateLocalResStructType();

                        // isModifyRenderer can only be true when text, files and images were all
                        // unchanged, so a renderer-only change has nothing left to push or copy.
                        if (isModifyRenderer)
                            return;
                    }

                    if (isModifyTextData)
                    {
                        // A failed cloud push returns before any image or file work, although the
                        // database has already been saved.
                        if (!await SyncResUtil.PushResBaseInfoToCloud(ResInfo))
                        {
                            GlobalInfo.Tip.ShowCenterTip("同步资源信息失败");
                            return;
                        }

                        // 刷新最新记录
                        ResInfo.UpdateResInfo();

                        // 刷新分类
                        if (isModifyClassify)
                            GlobalCache.GetAppViewModel(ResInfo.DataType)?.LocalClassifyViewModel.RefreshViewData();
                    }

                    // The image and file steps below all write inside this folder, so it must
                    // exist.
                    if (!Directory.Exists(folderPath))
                    {
                        GlobalInfo.Tip.ShowCenterTip("资源文件夹不存在");
                        return;
                    }

                    // 旧的封面
                    var coverImage = ResInfo.ImageList.FirstOrDefault(t => t.IsCover == 1);

                    // 图片临时文件夹
                    var targetPath = Path.Combine(GlobalCache.LocalManagementImageDir, $"{resBase.Id}_temp");

                    // 图片视频数据集合
                    var imageList = new List<LocalManagement.Models.ImageInfo>();

                    // 没有图片则使用文件缩略图
                    if (!TextViewModel.ImageItems.Any())
                    {
                        // With no user images, the files' thumbnails become the images, with the
                        // first as cover, and this forces the image save.
                        var thumbnails = FileViewModel?.GetFileThumbnails();

                        if (thumbnails != null && thumbnails.Any())
                        {
                            CoreUtil.ForEachEx(thumbnails, t => imageList.Add(new LocalManagement.Models.ImageInfo(t)));
                            imageList.First().IsCover = true;
                            isModifyImage = true;
                        }
                    }

                    // A non-related file change rebuilds the resource folder (the old one is
                    // renamed to a backup and deleted), so images stored in it have to be written
                    // again.
                    if (!ResInfo.IsRelated && isModifyFile)
                        isModifyImage = true;

                    if (isModifyImage)
                    {
                        foreach (var item in TextViewModel.ImageItems)
                        {
                            // Images are staged in "<Id>_temp" under the image directory so they
                            // survive the deletion of the old images below; an image whose copy
                            // fails is dropped.
                            var target = Path.Combine(targetPath, Path.GetFileName(item.ImageUrl));

                            if (KuCommonLibrary.CommonHelper.CopyFile(item.ImageUrl, target, true))
                                imageList.Add(new LocalManagement.Models.ImageInfo(target) { IsCover = item.IsCover });
                        }

                        // 删除旧图片
                        foreach (var image in ResInfo.ImageList)
                            FileUtil.TryDeleteFile(image.ImageRelativePath, false, true);
                    }

                    if (!ResInfo.IsRelated && isModifyFile)
                    {
                        // 旧资源文件夹的备份路径
                        var backupPath = Path.Combine(Path.GetDirectoryName(folderPath), $"{resBase.Id}_bak");

                        // The old folder is renamed to "<Id>_bak" next to it. If the rename fails,
                        // the old renderer JSON is saved back, the staged images are copied into
                        // the still-existing folder to replace the ones just deleted, and the
                        // staging folder is removed.
                        if (!DirectoryUtils.Rename(folderPath, Path.GetFileName(backupPath)))
                        {
                            resBase.RendererList = lastRendererList;
                            await SingleAddViewModel.SaveToDb(myAddDb, null, resBase, null, false, true);

                            CoreUtil.ForEachEx(imageList,
                                t => KuCommonLibrary.CommonHelper.CopyFile(t.ImageUrl, Path.Combine(folderPath, Path.GetFileName(t.ImageUrl) ?? ""), true));

                            FileUtil.TryDeleteDirectory(targetPath, true, true);
                            GlobalInfo.Tip.ShowCenterTip("资源文件夹被占用, 文件修改失败");
                            return;
                        }

                        // Source paths that point inside the old folder are redirected to the
                        // backup so CopyFiles can still read them, e.g. "D:\Res\42\1_分段\a.max"
                        // becomes "D:\Res\42_bak\1_分段\a.max".
                        foreach (var rendererInfo in rendererPathDic.Keys)
                        {
                            foreach (var pathInfo in rendererInfo.Paths)
                            {
                                if (pathInfo.Path.StartsWith(folderPath))
                                    pathInfo.Path = pathInfo.Path.Replace(folderPath, backupPath);
                            }
                        }

                        // 拷贝文件
                        SingleAddViewModel.CopyFiles(rendererPathDic, true, folderPath, resBase.Id, DataType,
                            TextViewModel.CopyMapsType, TextViewModel.TextureLibPath);

                        // The backup is deleted only after CopyFiles has returned.
                        FileUtil.TryDeleteDirectory(backupPath, true, true);

                        // Images are saved after the copy so they land in the rebuilt folder.
                        await SaveImagesAsync();

                        // The entries are serialized again after the copy; if the JSON differs
                        // from what was saved, resBase and the max info are refreshed.
                        var rendererListJson = JsonHelper.JsonSerializer(rendererPathDic.Values);
                        if (resBase.RendererList != rendererListJson)
                        {
                            resBase.RendererList = rendererListJson;
                            ResInfo.RefreshMaxInfo();
                        }

                        // 刷新库存体积大小
                        ResInfo.RefreshResSizeInfo();
                    }
                    else
                    {
                        // Without a file change, the folder is untouched and images are rewritten
                        // only when flagged.
                        if (isModifyImage)
                            await SaveImagesAsync();

                        // 刷新库存体积大小
                        ResInfo.RefreshResSizeInfo();
                    }

                    // 保存图片视频
                    async Task SaveImagesAsync()
                    {
                        // This local function closes over myAddDb, saveDirectory, resBase,
                        // imageList, folderPath, targetPath and coverImage. On failure it returns
                        // early, leaving the staging folder and ResInfo.ImageList unchanged.
                        if (!await SingleAddViewModel.SaveImages(myAddDb, saveDirectory, resBase, imageList, true, folderPath))
                        {
                            GlobalInfo.Tip.ShowCenterTip("图片保存失败");
                            return;
                        }

                        // The staging copies are deleted only after the database save has
                        // succeeded.
                        FileUtil.TryDeleteDirectory(targetPath, true, true);

                        ResInfo.ImageList.Clear();

                        foreach (var image in imageList)
                        {
                            // Each URL is moved from the staging folder to the resource folder by
                            // file name, e.g. "…\42_temp\a.jpg" becomes folderPath plus "a.jpg",
                            // and ResInfo.ImageList is rebuilt from these URLs.
                            image.ImageUrl = Path.Combine(folderPath, Path.GetFileName(image.ImageUrl) ?? "");
                            ResInfo.ImageList.Add(new LocalResImg(ResInfo.ResDetailInfo.Id, image.ImageUrl, image.IsCover));
                        }

                        // 封面有变化则推送到云端
                        if (coverImage?.ImageRelativePath !=
                            ResInfo.ImageList.FirstOrDefault(t => t.IsCover == 1)?.ImageRelativePath)
                        {
                            // The cover is pushed only when its relative path differs from the
                            // cover captured before the edit; a failed upload only shows a tip.
                            if (!await ResInfo.PushResCoverToCloud(imageList))
                                GlobalInfo.Tip.ShowCenterTip("封面上传失败");
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the save is shown as a tip, and the finally block still
                    // closes the dialog.
                    GlobalInfo.Tip.ShowCenterTip($"{e}");
                }
            }
            finally
            {
                await TryCloseAsync();
            }
        }

        /// <summary>
        /// 显示编辑窗口
        /// </summary>
        public static async void Show(ThingInfo resInfo)
        {
            // Online resources return silently; only local resources with source files open the
            // editor.
            if (resInfo.IsOnline)
                return;

            if (!resInfo.IsHaveSourceFile)
            {
                GlobalInfo.Tip.ShowCenterTip("该资源没有源文件, 无法修改");
                return;
            }

            // These settings are handed to the window manager for the dialog: a 700 by 790 size
            // and a loading indicator with its description text.
            var settings = new Dictionary<string, object>
            {
                ["width"] = 700,
                ["height"] = 790,
                ["showLoading"] = true,
                ["description"] = "正在通知管理端资源数据"
            };

            var mainViewModel = new EditMainViewModel(resInfo);
            // The dialog is modal, and the await returns once it has closed.
            await IoC.Get<IWindowManager>().ShowDialogAsync(mainViewModel, null, settings); // 显示编辑框
        }

        #endregion
    }
}
