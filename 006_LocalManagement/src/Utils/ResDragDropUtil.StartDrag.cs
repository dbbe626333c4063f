/*
 * Starts a drag for a resource item and finishes the drop once the blocking DragDrop.DoDragDrop
 * call returns, using the static CachedResInfo that is cleared before the drag and read
 * afterwards. Worker groups are never dragged, images and GIFs go to BeginMouseDownImage, and
 * other types record the screen cursor position first. After the drop, the resource's file list
 * comes from related files or a callback, the user may pick among several files, local mode checks
 * the file on disk, and PrepareDragFilesAsync decides whether ProcessThingInfoAsync runs.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Windows;
using Microsoft.Win32;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Web;
using LocalManagement.Messages;
using Caliburn.Micro;
using LocalManagement.User_Controls;
using DownloadManagement;
using System.Windows.Controls;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 资源拖放实用方法
    /// </summary>
    public abstract partial class ResDragDropUtil
    {
        /// <summary>
        /// 拖动源对象的数据类型
        /// </summary>
        private static DataType DataType;

        /// <summary>
        /// 拖动开始时的光标位置
        /// </summary>
        public static Point dragStartPoint;

        /// <summary>
        /// 启动拖动
        /// </summary>
        /// <param name="thingInfo">拖动对象</param>
        /// <param name="sender"></param>
        public static async void StartDrag(ThingInfo thingInfo, object sender)
        {
            var holder = new CommonModelListHolder();
            holder.ThingInfo = thingInfo;
            // The type is kept in a static field, so each new drag overwrites it for the whole
            // class.
            DataType = holder.ThingInfo.DataType;   // 记录当前拖动对象的数据类型

            #region 不能启动拖动的情况

            if (DataType == DataType.WorkerGroup)
            {
                return;
            }

            #endregion

            if (DataType == DataType.Images || DataType == DataType.Gifs)
            {
                // Images and GIFs take a separate path and skip all of the drop handling below.
                BeginMouseDownImage(sender, holder.ThingInfo);
                return;
            }

            dragStartPoint = new Point(0, 0);
            // Cleared so that a value left by an earlier drag is not reused; if it is still null
            // after the drag, nothing more happens.
            CachedResInfo = null;
            FrameworkElement element = (FrameworkElement)sender;
            isDragPending = false;

            System.Drawing.Point cursorPoint = new System.Drawing.Point();
            // GetCursorPos fills the point in screen coordinates, which are then copied into
            // dragStartPoint.
            GetCursorPos(ref cursorPoint);
            dragStartPoint.X = cursorPoint.X;
            dragStartPoint.Y = cursorPoint.Y;

            // The start point is still recorded, but no drag begins for items that show a message.
            if (holder.ThingInfo.IsShowMessage)
                return;

            //把需要传递的数据保存到DataObject对象里,并把整个对象加入到拖起事件中
            DragDrop.DoDragDrop(element, new DataObject(holder.ThingInfo.GetType(), holder.ThingInfo), DragDropEffects.Copy);

            // DoDragDrop blocks until the drop ends, so this runs only after the drag is over.
            FileUploadUtil.StatisticUploaded();

            if (CachedResInfo == null)
                return;

            // A zero handle skips the file-list steps, but the zero handle is still passed to
            // PrepareDragFilesAsync.
            IntPtr windowHandle = GetForegroundWindow();
            if (windowHandle != IntPtr.Zero)
            {
                holder.dataTypeFiles = new Dictionary<string, string>();
                holder.resDirExists = false;

                if (holder.ThingInfo.IsRelated)
                {
                    // Needs more than one related file: with exactly one, no selection window is
                    // shown.
                    holder.resDirExists = CachedResInfo.RelatedFiles.Count > 1;
                    if (holder.resDirExists)
                        CoreUtil.AddRange(holder.dataTypeFiles, CachedResInfo.RelatedFiles);
                }
                else
                {
                    var callbackHolder = new DropCallbackHolder();
                    callbackHolder.OnMessage = new Action<string>(holder.LoadDataTypeFiles);

                    // One branch loads the files directly; the other loads them on a background
                    // task that is awaited before the code below runs.
                    if (IsLocalMode && !CachedResInfo.ResPath.StartsWith((string)ResourceStrings.ResourceLookup.GetResource(16478)))
                        callbackHolder.OnMessage(CachedResInfo.ResPath);
                    else
                        await Task.Run(new Action(callbackHolder.RaiseMessage));
                }

                #region 显示资源类型处理界面

                // The selection window appears only when resDirExists is true after either branch
                // above.
                if (holder.resDirExists)
                {
                    var selectedModels = await ShowSelectDataTypeFilesWindow(DataType, holder.dataTypeFiles);
                    // A null result means the selection was cancelled, so the drop is dropped.
                    if (selectedModels == null)
                        return;

                    if (DataType == DataType.SequenceFrames)
                    {
                        if (!selectedModels.Any())
                            return;

                        // Sequence frames keep every selected name and need at least one; other
                        // types keep only the first model's Id.
                        CachedResInfo.SelectedResNames = selectedModels.Select(DelegateCache.PublicInstance.GetCommonData).ToList();
                    }
                    else
                    {
                        var firstModel = selectedModels.FirstOrDefault();
                        if (firstModel == null)
                            return;

                        CachedResInfo.SelectedResId = firstModel.Data.Id;
                    }
                }

                #endregion

                if (IsLocalMode && !IsPreviewMode)
                {
                    string resPath = CachedResInfo.ResPath;
                    if (!string.IsNullOrEmpty(resPath) && resPath.StartsWith((string)ResourceStrings.ResourceLookup.GetResource(16478)))
                        CachedResInfo.ResType = (int)DataType + 20000;

                    if (!File.Exists(holder.ThingInfo.GetEnterpriseResFullPath()))
                    {
                        // When the file is missing, a message is shown and the drop stops.
                        MessageHelper.LogHandler.ShowMessage((string)ResourceStrings.ResourceLookup.GetResource(18586));
                        return;
                    }
                }
            }

            // ProcessThingInfoAsync is not awaited.
            if (await CachedResInfo.PrepareDragFilesAsync(true, windowHandle))
                ProcessThingInfoAsync(holder.ThingInfo);
        }
    }
}
