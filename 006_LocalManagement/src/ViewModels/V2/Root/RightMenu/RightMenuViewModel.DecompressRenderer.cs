/*
 * Runs a menu command that, after the menu is hidden and permission checks pass, finds a local
 * renderer's compressed package and hands it to NasUtil.ExecuteTask. It then stores the resolved
 * path texts on the renderer entry and updates its structure. A MenuContext3 carries this view
 * model and the clicked model. A FolderMatcher owned by that context collects Number, Pattern and
 * FolderPath, which its predicate methods read later. Online resources skip all local checks and
 * run a ContinuationClosure on the thread pool instead. The finally block hides the status message
 * on every exit path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Common;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void DecompressRenderer(CommonModel info)
        {
            var context = new MenuContext3();
            context.ViewModel = this;
            context.Model = info;
            // The menu is hidden before the permission checks, so it closes even when the command
            // is refused.
            HideMenu(true);
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Quote, true))
            {
                return;
            }
            if (!PermissionChecker.HasPermission(Permissions.Decompress, false, true))
            {
                return;
            }
            // Declared outside the try so the catch can include it in the log and message; it
            // stays empty if a failure happens before the status text is built.
            string key = "";
            try
            {
                var matcher = new FolderMatcher();
                matcher.Owner = context;
                if (ResInfo.IsRelated)
                {
                    ShowMessage("关联资源不支持该操作");
                    return;
                }

                if (ResInfo.IsOnline)
                {
                    var continuation = new ContinuationClosure();
                    continuation.Context = matcher;
                    // The model's Data becomes the closure's name and ExtraData its path; the
                    // method returns once the background run finishes.
                    continuation.Name = continuation.Context.Owner.Model.Data.ToString();
                    continuation.Path = continuation.Context.Owner.Model.ExtraData.ToString();
                    await Task.Run(continuation.Run);
                    return;
                }

                var rendererType = GlobalCache.GetRendererTypeList(ResInfo.IsOnline, DataType)
                    .FirstOrDefault(matcher.Owner.MatchesModelType);
                if (rendererType == null)
                {
                    return;
                }

                matcher.Number = -1;
                // A model whose Data is null or not an integer ends the command silently. For
                // example, Data "3" gives Number 3.
                if (!int.TryParse(matcher.Owner.Model.Data?.ToString(), out var number))
                {
                    return;
                }
                matcher.Number = number;

                key = string.Format("添加{1}中{0}，请稍后——", matcher.Number, rendererType.SimpleName);
                ResInfo.ShowStatusMsg(key + "...", null, false);

                bool hasMany = ResInfo.RendererList.Count > 1;
                string resPath = ResInfo.ResPath;
                // With several renderers, each one has a subfolder named after its number, so
                // ResPath "res" and Number 3 give "res\3"; with a single renderer the resource
                // folder is used directly.
                matcher.Pattern = hasMany
                    ? Path.Combine(resPath, string.Format("{0}", matcher.Number))
                    : resPath;
                if (!Directory.Exists(matcher.Pattern))
                {
                    ShowMessage("目录" + matcher.Pattern + "路径不存在");
                    return;
                }

                var rendererPath = ResInfo.RendererList.FirstOrDefault(matcher.MatchesNumber);
                if (rendererPath == null)
                {
                    return;
                }

                // The archive name is the resource Id plus the matched renderer's compression
                // extension, placed inside Pattern.
                matcher.FolderPath = Path.Combine(matcher.Pattern,
                    ((LocalResBase)ResInfo.ResDetailInfo).Id + rendererPath.GetCompressExt());
                if (!File.Exists(matcher.FolderPath))
                {
                    ShowMessage("压缩包" + matcher.FolderPath + "路径不存在");
                    return;
                }

                if (!await NasUtil.ExecuteTask<bool>(matcher.FolderExists))
                {
                    ShowMessage(key + " 失败");
                    return;
                }

                var pathInfos = DataTypeResolver.Resolve(DataType, new[] { matcher.Pattern })
                    .Select(DelegateCache.Instance.CreatePathInfo)
                    .ToList();
                // The HashSet drops duplicate path texts; when it is empty, MaxVersions keeps its
                // old value and RefreshMaxInfo is skipped.
                var pathSet = new HashSet<string>(pathInfos.Select(DelegateCache.Instance.GetPathInfoText));
                if (pathSet.Any())
                {
                    rendererPath.MaxVersions = string.Join(',', pathSet);
                }

                // This is awaited, so the structure update finishes before the max info is
                // refreshed.
                await UpdateRendererStructAsync(key, rendererPath, StructType.FolderAndCompressPackage);

                if (pathSet.Any())
                {
                    ResInfo.RefreshMaxInfo();
                }
            }
            catch (Exception ex)
            {
                // An exception leaving an async void method can't be observed by the caller, so it
                // is logged and reported here.
                LogHelper.WriteError(LogModule.UnKnow, key + "失败", ex);
                ShowMessage(key + " 失败");
            }
            finally
            {
                ResInfo.HideStatusMsg();
            }
        }
    }
}
