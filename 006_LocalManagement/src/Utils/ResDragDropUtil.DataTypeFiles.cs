/*
 * Resolves the local files behind a dragged resource (a ThingInfo) and maps each full file path to
 * a display name. IsDragRelatedRes_SourceFile handles related resources: it gathers paths through
 * BuildRendererPaths and stores them in CachedResInfo as a CommonResInfo. GetDataTypeFiles scans
 * the folders of non-related resources, and GetDataTypeFilesByRelatedRes expands the renderer
 * paths of related resources, including web paths redirected under ResPath. When nothing usable is
 * found, each path reports the reason in an error box and returns an empty result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using PelneZa.FileUtil;
using PelneZa.HttpUtils;
using PelneZa.MsgUtils;
using LocalManagement.CustomControl;
using LocalManagement.DragDrop;
using LocalManagement.Models;
using LocalManagement.Models.QYVM;
using LocalManagement.Pages.Login;
using LocalManagement.Pages.MainSP;
using LocalManagement.Views.P3DView;
using LocalManagement.Views;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 资源拖拽相关
    /// </summary>
    public abstract partial class ResDragDropUtil
    {
        /// <summary>
        /// 拖出的资源是否是相关资源
        /// </summary>
        /// <param name="resInfo"></param>
        /// <returns></returns>
        public static bool IsDragRelatedRes_SourceFile(ThingInfo resInfo)
        {
            // Without file system access no source file can be resolved, so the drag is not
            // treated as a related resource.
            if (!App.IsFileSystemAccess)
                return false;
            if (!resInfo.IsRelated)
                return false;

            // Passing true means any failure to find files is shown to the user before the empty
            // list comes back.
            var resPaths = BuildRendererPaths(resInfo, true);

            // An empty list still returns true, but CachedResInfo keeps whatever value it already
            // had.
            if (!resPaths.Any())
                return true;

            var resFiles = new Dictionary<string, string>();
            // The key is the full path and the value is its last name segment, so a path that
            // appears twice collapses into one entry.
            CoreUtil.ForEachEx(resPaths, resPath => resFiles[resPath] = resPath.GetLastName());

            // ResId is offset from the class's DataType value, so a DataType of 3 gives 13003.
            var commonResInfo = new CommonResInfo
            {
                Name = resInfo.ResName,
                IsCanDownloadOnline = false,
                ResId = (int)DataType + 10000,
                SeResFiles = resFiles
            };
            CachedResInfo = commonResInfo;
            return true;
        }

        #region 相关资源

        /// <summary>
        /// Every use of e casts it to ThingInfo, so any other object throws. Picture resources take
        /// the image-list branch and return straight away.
        /// </summary>
        private static List<string> BuildRendererPaths(object e, bool isShowMessage)
        {
            if (((ThingInfo)e).IsPictureRes())
            {
                // If GetResPath finds nothing and messages are enabled, the error is shown and
                // each image's relative path is logged to help diagnosis.
                var renderPath = ((ThingInfo)e).ImageList.Select(x => x.ImageRelativePath).ToList().GetResPath(true);
                if (!renderPath.Any() && isShowMessage)
                {
                    MessageBoxUtil.ShowError("未取到资源");
                    foreach (LocalResImg resImage in ((ThingInfo)e).ImageList)
                    {
                        Log4.WriteInfoFormat("{0}", resImage.ImageRelativePath, null);
                    }
                }
                return renderPath;
            }


            // Maps each usable path to its renderer's id. When renderers share a path, the last
            // renderer's id wins.
            var resPathDic = new Dictionary<string, string>();
            // With more than one renderer, files for a web path are looked for in a subfolder of
            // ResPath named after the renderer id.
            var isSimulate = ((ThingInfo)e).RendererList.Count > 1;
            foreach (var render in ((ThingInfo)e).RendererList)
            {
                foreach (string path in render.Paths)
                {
                    if (path.IsLocal())
                    {
                        resPathDic[path] = render.RendererId;
                        continue;
                    }
                    if (path.IsQNWeb())
                    {
                        resPathDic[path] = render.RendererId;
                        continue;
                    }
                    // Paths that are neither local nor IsQNWeb are only logged and never scanned.
                    Log4.WriteInfoFormat("{0}", path, null);
                }
            }
            if (!resPathDic.Any())
            {
                if (isShowMessage)
                {
                    MessageBoxUtil.ShowError("未取到资源");
                }
                return new List<string>();
            }
            var renderPaths = CoreUtil.GetCurrentPathResDirs(DataType, resPathDic.Keys.ToArray());
            // The web paths returned here are looked up again in resPathDic, so they must be among
            // the keys that were passed in.
            var webPaths = AliOssUtil.GetWebFile(false, resPathDic.Keys.ToArray());
            foreach (var webPath in webPaths)
            {
                // Example: ResPath "D:\Res\A" with RendererId "5" gives "D:\Res\A\5", then GetName
                // is appended; with one renderer it is appended to "D:\Res\A" directly.
                var path = isSimulate ? $"{((ThingInfo)e).ResPath}{@"\"}{resPathDic[webPath]}" : ((ThingInfo)e).ResPath;
                path = Path.Combine(path, webPath.GetName());
                // A derived path that is not local is skipped without a message.
                if (path.IsLocal())
                {
                    renderPaths.AddRange(CoreUtil.GetCurrentPathResDirs(DataType, new[] { path }));
                    continue;
                }
            }
            // The message tells two failures apart: web paths existed but no local source was
            // found, or there were no web paths at all.
            if (!renderPaths.Any())
            {
                if (webPaths.Any())
                {
                    if (isShowMessage)
                    {
                        MessageBoxUtil.ShowError("翻模文件里没有获得源模型");
                    }
                }
                else
                {
                    if (isShowMessage)
                    {
                        MessageBoxUtil.ShowError($"{CommonMethod1.GetDescription(DataType)}路径错误:");
                    }
                }
                return new List<string>();
            }
            return renderPaths;
        }

        /// <summary>
        /// For non-related resources, maps each chosen file to its last name segment, prefixed with
        /// the renderer type's SimpleName when there are several renderers.
        /// </summary>
        public static Dictionary<string, string> GetDataTypeFiles(ThingInfo resInfo, string resRootDir = "")
        {
            var rendererFiles = new Dictionary<string, string>();
            if (resInfo.IsRelated)
            {//这方法用在相关资源类型判断里面,因为相关资源没有父资源，不应该有下面的逻辑
                return rendererFiles;
            }

            // An empty root means the resource's own ResPath is used.
            if (resRootDir == "")
            {
                resRootDir = resInfo.ResPath;
            }
            if (!resRootDir.IsLocal())
            {
                MessageBoxUtil.ShowError("路径没有自动获取成功，请拖拽文件获取");
                return rendererFiles;
            }
            var dataType = resInfo.DataType;
            // Each renderer's files sit in a subfolder named after its Number. For example, root
            // "D:\Res\A" and Number 2 scan "D:\Res\A\2\". If no renderer type matches, SimpleName
            // is null and the name starts with "-".
            if (resInfo.RendererList.Count > 1)
            {//对于简单的处理，只要发现文件取出来和数据类型一样的就认为是对的
                var rendererTypeList = GlobalCache.GetRendererTypeList(dataType, true);
                foreach (var rendererPath in resInfo.RendererList)
                {
                    var simpleName = rendererTypeList.FirstOrDefault(rendererType => rendererType.RenderTypeId == rendererPath.RendererId)?.SimpleName;

                    var rendererPath1 = Path.Combine(resRootDir, $"{rendererPath.Number}{@"\"}");
                    var resPaths = CoreUtil.GetCurrentPathResDirs(dataType, new[] { rendererPath1 });
                    // ResChoosePath picks the entries to keep from the scanned paths. A later
                    // renderer can overwrite the name of a path that was already added.
                    foreach (var resPath in dataType.ResChoosePath(resPaths))
                    {
                        rendererFiles[resPath] = $"{simpleName}-{resPath.GetLastName()}";
                    }
                }
            }
            else
            {
                var resPaths = CoreUtil.GetCurrentPathResDirs(dataType, new[] { resRootDir });
                foreach (var resPath in dataType.ResChoosePath(resPaths))
                {
                    rendererFiles[resPath] = resPath.GetLastName();
                }
            }
            if (!rendererFiles.Any())
            {
                // A renderer with a nonzero NumberType or a zero Number selects the source-model
                // message; otherwise a path error naming the data type is shown.
                if (resInfo.RendererList.Any(model => model.NumberType != 0 || model.Number == 0))
                {
                    MessageBoxUtil.ShowError("翻模文件里没有获得源模型");
                }
                else
                {
                    MessageBoxUtil.ShowError($"{CommonMethod1.GetDescription(dataType)}路径错误:");
                }
                return rendererFiles;
            }
            return rendererFiles;
        }

        /// <summary>
        /// For related resources, returns each chosen file mapped to "Name-lastName", where the
        /// CommonModel comes from the renderer that led to the file.
        /// </summary>
        public static Dictionary<string, string> GetDataTypeFilesByRelatedRes(ThingInfo resInfo)
        {
            var resUuid2CommonModel = new Dictionary<string, CommonModel>();
            var rendererFiles = new Dictionary<string, string>();
            if (!resInfo.IsRelated)
            {
                return rendererFiles;
            }
            var dataType = resInfo.DataType;
            resUuid2CommonModel = new Dictionary<string, CommonModel>();
            var isSimulate = resInfo.RendererList.Count > 1;
            var rendererTypeList = GlobalCache.GetRendererTypeList(dataType, true);
            foreach (var rendererPath in resInfo.RendererList)
            {
                var simpleName = rendererTypeList.FirstOrDefault(rendererType => rendererType.RenderTypeId == rendererPath.RendererId)?.SimpleName;
                foreach (var path in rendererPath.Paths)
                {
                    if (path.IsLocal())
                    {
                        // Each usable path is tagged with its renderer's Number and SimpleName, so
                        // files found from it can be named later.
                        resUuid2CommonModel[path] = new CommonModel(rendererPath.Number, simpleName);
                        continue;
                    }
                    if (path.IsQNWeb())
                    {
                        resUuid2CommonModel[path] = new CommonModel(rendererPath.Number, simpleName);
                        continue;
                    }
                    Log4.WriteInfoFormat("{0}", path, null);
                }
            }
            if (!resUuid2CommonModel.Any())
            {
                MessageBoxUtil.ShowError("文件路径错误");
                return rendererFiles;
            }
            var resPaths = new List<string>();
            // Every file found under a path inherits that path's CommonModel. This keeps the
            // lookup in the final loop valid for scanned files.
            resUuid2CommonModel.Keys.ToList().ForEach(path =>
            {
                var resPaths1 = CoreUtil.GetCurrentPathResDirs(dataType, new[] { path });
                CoreUtil.ForEachEx(resPaths1, resPath1 =>
                                           {
                                               resUuid2CommonModel[resPath1] = resUuid2CommonModel[path];
                                           });
                resPaths.AddRange(resPaths1);
            });
            // The keys now include the expanded file paths as well as the original paths, and all
            // of them are offered to GetWebFile.
            var webPaths = AliOssUtil.GetWebFile(false, resUuid2CommonModel.Keys.ToArray());
            foreach (var webPath in webPaths)
            {
                var commonModel = resUuid2CommonModel[webPath];
                // With several renderers, the web file is looked for under ResPath in a subfolder
                // named after the model's Id; otherwise it goes directly under ResPath.
                var path = isSimulate ? Path.Combine(resInfo.ResPath, $"{commonModel.Id}{@"\"}") : resInfo.ResPath;
                path = Path.Combine(path, webPath.GetName());
                if (path.IsLocal())
                {
                    foreach (var resPath in CoreUtil.GetCurrentPathResDirs(dataType, new[] { path }))
                    {
                        resUuid2CommonModel[resPath] = commonModel;
                        resPaths.Add(resPath);
                    }
                    continue;
                }
            }
            // Each chosen path is looked up in resUuid2CommonModel below, so ResChoosePath must
            // return only paths taken from resPaths, all of which were registered there.
            var choosePaths = dataType.ResChoosePath(resPaths);
            if (!choosePaths.Any())
            {
                if (webPaths.Any())
                {
                    MessageBoxUtil.ShowError("翻模文件里没有获得源模型");
                    return rendererFiles;
                }
                MessageBoxUtil.ShowError($"{CommonMethod1.GetDescription(dataType)}路径错误:");
                return rendererFiles;
            }
            foreach (var resPath in choosePaths)
            {
                var commonModel = resUuid2CommonModel[resPath];
                rendererFiles[resPath] = $"{commonModel.Name}-{resPath.GetLastName()}";
            }
            return rendererFiles;
        }
        #endregion
    }
}
