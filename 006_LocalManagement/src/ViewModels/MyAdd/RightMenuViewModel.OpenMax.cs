/*
 * Finds a file for the menu's current resource and launches the program whose path comes from the
 * chosen menu item, passing it that file; it also applies a star rating. OpenMax fills a
 * ResourceDropHandler with the program path and data type name. When NAS mode is on but not
 * connected, a cache lookup replaces the data type name. It then picks the target file, asking the
 * user to choose when several exist. The nested classes hold this state so their parameterless
 * methods can be passed to NasUtil.Execute and Task.Run.
 */
#region using

using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;

#endregion

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class RightMenuViewModel : ScreenEx
    {
        public async void OpenMax(CommonModel info)
        {
            var handler = new ResourceDropHandler();
            handler.Owner = this;
            IsShowMenu = false;

            // When the permission check fails, the method returns before any lookup.
            if (!GlobalCache.CheckPermission(Permissions.OpenMax, false, true))
                return;

            // A null Data gives an empty program path, which is what the later launch receives.
            handler.SourcePath = info.Data?.ToString() ?? "";
            handler.DataTypeName = ResInfo.ResPath;
            handler.TargetPath = "";

            // An empty name from the NAS cache stops the whole operation.
            if (GlobalCache.IsNasMode && !GlobalCache.IsNasConnected)
            {
                var dataTypeName = await GlobalCache.GetNasResFilesCache(ResInfo, false);
                if (string.IsNullOrEmpty(dataTypeName))
                    return;

                handler.DataTypeName = dataTypeName;
            }

            if (ResInfo.IsOnline)
            {
                handler.TargetPath = NasUtil.Execute<string>(handler.GetFirstDataTypeFile);
            }
            else
            {
                Dictionary<string, string> files = ResInfo.IsRelated
                    ? ResDragDropUtil.GetDataTypeFilesByRelatedRes(ResInfo)
                    : NasUtil.Execute<Dictionary<string, string>>(handler.GetDataTypeFiles);

                // With no candidate files the method ends without showing a message.
                if (!files.Any())
                    return;

                if (files.Count > 1)
                {
                    var resolver = new ModelNameResolver();
                    // A null selection stops the method without launching.
                    resolver.Models = await ResDragDropUtil.ShowSelectDataTypeFilesWindow(DataType, files);
                    if (resolver.Models == null)
                        return;

                    // Model resources take the first selected file that exists on disk. Other
                    // types take the first selected entry's Data, which can be null.
                    handler.TargetPath = ResInfo.DataType == DataType.Model
                        ? NasUtil.Execute<string>(resolver.GetFirstModelName)
                        : resolver.Models.FirstOrDefault()?.Data.ToString();
                }
                else
                {
                    handler.TargetPath = files.First().Key;
                }
            }

            // A missing, null or empty target shows a message built from two resource strings
            // around the data type name.
            if (File.Exists(handler.TargetPath))
            {
                // The launch runs on the thread pool and is not awaited.
                Task.Run(handler.CopyResource);
            }
            else
            {
                ShowMessage(string.Concat(ResourceStrings.ResourceLookup.GetResource(31020),
                    DataType.ToString(),
                    ResourceStrings.ResourceLookup.GetResource(31004)));
            }
        }

        public async void ApplyStars()
        {
            IsShowMenu = false;

            // When DoSetStar reports failure, the displayed rating reverts to the resource's
            // stored value.
            if (!await DoSetStar(ResInfo, Stars))
                Stars = ResInfo.Stars;
        }

        private sealed class ResourceDropHandler
        {
            /// <summary>
            /// OpenMax sets these fields before any method is called; Owner supplies DataType and
            /// ResInfo.
            /// </summary>
            public RightMenuViewModel Owner;
            public string SourcePath;
            public string DataTypeName;
            public string TargetPath;

            /// <summary>
            /// 在线资源：资源目录下第一个该数据类型的文件
            /// </summary>
            internal string GetFirstDataTypeFile()
            {
                return KuCommonLibrary.PathUtil.GetResPaths(Owner.DataType, new[] { DataTypeName }).FirstOrDefault();
            }

            /// <summary>
            /// 本地资源：资源目录下该数据类型的文件（路径 → 文件名）
            /// </summary>
            internal Dictionary<string, string> GetDataTypeFiles()
            {
                return ResDragDropUtil.GetDataTypeFiles(Owner.ResInfo, DataTypeName);
            }

            /// <summary>
            /// 用所选版本的 3ds Max（SourcePath）打开文件 TargetPath，同详情页的打开方式
            /// </summary>
            internal void CopyResource()
            {
                Process.Start(SourcePath, TargetPath);
            }
        }

        private sealed class ModelNameResolver
        {
            /// <summary>
            /// Holds the entries returned by the selection window; it is only read when that result
            /// is not null.
            /// </summary>
            public List<CommonModel> Models;

            /// <summary>
            /// 所选文件中第一个存在的文件
            /// </summary>
            internal string GetFirstModelName()
            {
                return Models.Select(m => m.Data?.ToString()).FirstOrDefault(File.Exists);
            }
        }
    }
}
