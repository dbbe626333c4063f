/*
 * Starts a drag of one resource out of the app. It records the cursor's screen position and works
 * out which file paths the resource may be dragged as, through PermissionUtil, from association
 * paths, a NAS share or a local cache copy. It then runs a blocking Copy drag that carries a
 * single file path. If DragSource is set when the drag ends, it processes the item and, for
 * non-Material data, sends that path to a target window.
 */
using PelneZa.Utils;
using LocalManagement.Models;
using LocalManagement.ViewModels.Others;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using PelneZa;
using OSSPackagePrivateProject.Module.BaseModule;
using LocalManagement.Views;
using LocalManagement.Models.OSS;
using PelneZa.Enums;

namespace LocalManagement.Utils
{
    public abstract partial class ResDragDropUtil
    {
        public static async void OnDragStart(object sender, ThingInfo thingInfo)
        {
            // Drag state is cleared first, so values from an earlier drag never carry over into
            // this one.
            DragStartPoint = new Point(0, 0);
            DragSource = null;
            var _ele = (FrameworkElement)sender;
            IsDragging = false;
            var cursorPoint = default(System.Drawing.Point);
            // GetCursorPos gives screen coordinates, so DragStartPoint is in screen space rather
            // than relative to the element.
            GetCursorPos(ref cursorPoint);
            DragStartPoint.X = cursorPoint.X;
            DragStartPoint.Y = cursorPoint.Y;

            // Returning here happens before the try block, so IsSelfDragDrop stays unchanged and
            // the move message in finally is not shown.
            if (thingInfo.IsShowMessage)
            {
                return;
            }

            IsSelfDragDrop = true;
            try
            {
                List<string> paths;
                // Related items use association paths. Outside a team library the resource path
                // goes straight to the permission check. Team-library items must first pass the
                // operate and classify checks.
                if (thingInfo.IsRelated)
                {
                    paths = GetAssociationPaths(thingInfo, false);
                }
                else if (!IsTeamLibrary())
                {
                    paths = PermissionUtil.CanetAssociationPath(DataType, new string[] { thingInfo.ResPath });
                }
                else
                {
                    if (!PermissionUtil.IsCanOperate(DataType, OperateType.ReadOnly, true))
                    {
                        return;
                    }
                    if (!PermissionUtil.IsCanUseClassify(thingInfo, true))
                    {
                        return;
                    }

                    if (IsNasStorage())
                    {
                        paths = NasUtil.Execute(() => PermissionUtil.CanetAssociationPath(DataType, new string[] { thingInfo.ResPath }, PermissionUtil.DesiredAccess.FILE_READ_DATA | PermissionUtil.DesiredAccess.FILE_READ_EA));
                    }
                    else
                    {
                        // Leading backslashes and surrounding spaces are trimmed so Path.Combine
                        // appends instead of treating the path as rooted. For example,
                        // "\lib\a.max" becomes LocalCachePath\lib\a.max.
                        var localPath = Path.Combine(GlobalData.LocalCachePath, thingInfo.ResPath.TrimStart('\\').Trim());
                        if (!File.Exists(localPath))
                        {
                            DownloadResource(thingInfo.ResPath, GlobalData.LocalCachePath, true);
                        }
                        paths = NasUtil.Execute(() => PermissionUtil.CanetAssociationPath(DataType, new string[] { localPath }, PermissionUtil.DesiredAccess.FILE_READ_DATA | PermissionUtil.DesiredAccess.FILE_READ_EA));
                    }
                }

                /*文件拖拽到外部*/
                if (!paths.Any())
                {
                    // With no permitted paths, an empty drag still runs, so the user sees a drag
                    // that carries no file.
                    DragDrop.DoDragDrop(_ele, new DataObject(), DragDropEffects.Copy);
                    return;
                }

                var p = paths.FirstOrDefault();
                // For models, the first path ending with the first non-empty image relative path
                // (ignoring case) replaces the default first path.
                if (DataType == DataType.Model && thingInfo.ImageList != null && thingInfo.ImageList.Any())
                {
                    var imagePath = thingInfo.ImageList.FirstOrDefault(img => !string.IsNullOrEmpty(img.ImageRelativePath))?.ImageRelativePath;
                    if (imagePath != null)
                    {
                        var imageFile = paths.FirstOrDefault(path => path.EndsWith(imagePath, StringComparison.OrdinalIgnoreCase));
                        if (imageFile != null)
                        {
                            p = imageFile;
                        }
                    }
                }

                var dataObject = new DataObject(DataFormats.FileDrop, new[] { p ?? "" });
                // DoDragDrop blocks until the drop or cancel finishes. Only after that do
                // OnDragCompleted and the checks below run.
                DragDrop.DoDragDrop(_ele, dataObject, DragDropEffects.Copy);
                OnDragCompleted();

                // DragSource was set to null at the start, so it is non-null here only if
                // something assigned it during the drag.
                if (DragSource == null)
                {
                    return;
                }

                if (DataType == DataType.Material)
                {
                    if (IsPluginConnected())
                    {
                        ProcessThingInfo(thingInfo);
                    }
                }
                else
                {
                    var handle = GetTargetWindowHandle();
                    if (handle != IntPtr.Zero)
                    {
                        ProcessThingInfo(thingInfo);
                        SendToTargetWindow(DataType, p, handle);
                    }
                }
            }
            finally
            {
                // Every exit from the try block, including the early permission returns, shows the
                // move message on a thread-pool thread.
                await Task.Run(() => GlobalData.ReleaseDragLocation.ShowMoveMsg());
            }
        }
    }
}
