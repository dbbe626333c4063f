/*
 * Starts drag-and-drop of resource entries from the main window, either as a Windows file drop or
 * as a download. The mouse-down handlers store the pointer position in the shared static
 * dragStartPoint. QueryContinueDrag and HandleDragOver later compare the current pointer position
 * with that point. Both drag handlers take the static isDragPending flag so a nested or repeated
 * call returns at once. They then check permissions and the download queue, put the entry name on
 * the clipboard and set IsSelfDragDrop. All state is static, so every caller shares one drag at a
 * time and one stored start point.
 */
using PelneZa.GlobalConstant;
using PelneZa.Helper;
using PelneZa;
using PelneZa.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LocalManagement.Models;
using PelneZa.Enums;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace LocalManagement.Utils
{
    public abstract partial class ResDragDropUtil
    {
        /// <summary>
        /// Selects the permission checked in QueryContinueDrag, the extra gating for App and Photo,
        /// and the number built into the cached TagId.
        /// </summary>
        private static DataType currentDataType = DataType.Img;

        /// <summary>
        /// Set to true whenever a drag passes its checks; nothing in this class sets it back to
        /// false.
        /// </summary>
        private static bool isSelfDragDrop;

        /// <summary>
        /// Guards against a second drag handler starting while one is still running; the handler
        /// that sets it clears it in its finally block.
        /// </summary>
        private static bool isDragPending;

        /// <summary>
        /// Stays at (0,0) until a mouse-down handler has run, so a drag handler that runs first
        /// measures movement from the origin.
        /// </summary>
        private static System.Windows.Point dragStartPoint;

        /// <summary>
        /// Written only by IsDragRelatedRes, and only when the sidecar setting is off and a related
        /// file is found.
        /// </summary>
        private static CommonResInfo CachedResInfo;

        public static DataType DataType
        {
            get { return currentDataType; }
            set { currentDataType = value; }
        }

        public static bool IsSelfDragDrop
        {
            get { return isSelfDragDrop; }
            set { isSelfDragDrop = value; }
        }

        /// <summary>
        /// For Photo data it records the start point only when the NAS building-type lookup returns
        /// -1 or 1; any other value leaves the previous point in place.
        /// </summary>
        public static async void OnMouseDownImage(object sender, ThingInfo thingInfo)
        {
            if (thingInfo.ResPath == SharedVariable.NewText) return;

            try
            {
                if (DataType == DataType.Photo)
                {
                    var iBuildingType = NasUtil.Execute(() => NasUtil.GetBuildingType(TyNames.NasIp, TyNames.NasTargetName)) switch
                    {
                        -1 => 1,
                        1 => 0,
                        _ => -1
                    };

                    if (iBuildingType == -1) return;
                }

                dragStartPoint = MouseUtil.GetPosition();


                // Because this is async void, the start point is already stored when the handler
                // reaches this await, and callers do not wait for the delay.
                await Task.Delay(200);
            }
            catch { }
        }


        /// <summary>
        /// Each check that fails returns early, and the finally block then releases the pending
        /// flag.
        /// </summary>
        public static void QueryContinueDrag(object obj)
        {
            // Only a call that took isDragPending itself may clear it, so a call that bailed out
            // on the flag cannot release another call's drag.
            bool ownsDrag = false;
            try
            {
                if (Settings.Default.TagReadMode) return;

                if (DataType == DataType.App)
                {
                    // For App data, a drag proceeds if either delegate returns true; a missing
                    // delegate counts as false.
                    if (!(GlobalVariable.CommonAppAll?.Invoke() ?? false))
                    {
                        if (!(GlobalVariable.DiyQuery?.Invoke() ?? false))
                            return;
                    }
                }

                if (isDragPending) return;

                isDragPending = true;
                ownsDrag = true;

                var resInfo = obj as ThingInfo;

                if (!PermissionUtil.IsCanUseClassify(resInfo)) return;

                if (!DownloadApi.IsHaveDownloadQueryByPath(resInfo)) return;

                if (!IsDragRelatedRes(resInfo)) return;

                if (PermissionUtil.IsCanOperate(DataType, OperateType.download) is false) return;

                var currPoint = MouseUtil.GetPosition();

                // No movement since mouse-down means no drag, using a tolerance of 1e-5 on each
                // axis.
                if (Math.Abs(currPoint.X - dragStartPoint.X) < 0.00001 &&
                    Math.Abs(currPoint.Y - dragStartPoint.Y) < 0.00001)
                    return;

                // Rejects purely horizontal moves longer than 40. For example, start (0,0) and
                // current (50,0) give 2500 > 1600, so the call returns, while (30,0) gives 900 and
                // goes on.
                if (Math.Abs(currPoint.Y - dragStartPoint.Y) < 0.00001 && Math.Pow(dragStartPoint.X - currPoint.X, 2) +
                    Math.Pow(dragStartPoint.Y - currPoint.Y, 2) > Math.Pow(40, 2))
                {
                    return;
                }


                Clipboard.SetData(DataFormats.Text, resInfo.Name);

                IsSelfDragDrop = true;

                var isRight = Mouse.RightButton == MouseButtonState.Pressed;

                // A network-path entry dragged with the left button is downloaded rather than
                // dragged.
                if (((ResInfo)resInfo).IsNetpathRes && !isRight)
                {
                    FileDownloadHelper.DownloadNetpathFile((ResInfo)resInfo);
                    return;
                }

                var fileInfo = new FileInfo(resInfo.ResPath);

                if (isRight)
                {
                    // The dialog only picks a path. Its chosen file name becomes the dropped file,
                    // and Cancel ends the drag with nothing dropped.
                    var openFileDialog = new OpenFileDialog
                    {
                        Title = SharedVariable.PleaseSelectSaveLocation,

                        Filter = "*.*|*.*",

                        DefaultExt = fileInfo.Extension,

                        FileName = fileInfo.Name
                    };


                    bool isCancel = openFileDialog.ShowDialog() != true;

                    if (isCancel) return;

                    // WPF's DoDragDrop blocks until the drop ends, so isDragPending stays set for
                    // the whole drag.
                    DragDrop.DoDragDrop(
                        MainWindow.Instance, new DataObject(DataFormats.FileDrop, new[]
                        {
                            openFileDialog.FileName
                        }), DragDropEffects.Copy | DragDropEffects.Move);

                    isDragPending = false;
                }
                else
                {
                    // The left-button drag needs the local file or folder to exist, because its
                    // path is handed to the drop target as is.
                    if (!(File.Exists(resInfo.ResPath) || Directory.Exists(resInfo.ResPath)))
                        return;

                    string[] file = { resInfo.ResPath };

                    DataObject data = new DataObject(DataFormats.FileDrop, file);
                    DragDrop.DoDragDrop(MainWindow.Instance, data, DragDropEffects.Copy | DragDropEffects.Move);

                    isDragPending = false;
                }
            }
            catch (Exception e)
            {
  LogUtil.Debug("----------------QueryContinueDrag--------------" + e.Message);
            }
            finally
            {
                if (ownsDrag) isDragPending = false;
            }
        }

        /// <summary>
        /// Returns true right away when the sidecar setting is on. Otherwise it returns true only
        /// if a related file exists, and it caches the first pair found.
        /// </summary>
        public static bool IsDragRelatedRes(ThingInfo resInfo)
        {
            if (Settings.Default.IsEnableDragDropMVSidecar)
                return true;

            var d = GetDataTypeFilesByRelatedRes(resInfo);
            if (!d.Any()) return false;

            var fileResInfo = new CommonResInfo();

            // For example, "photo.jpg" becomes "photo".
            fileResInfo.Name = Path.GetFileNameWithoutExtension(resInfo.Name);
            fileResInfo.IsCreatedSecondTime = false;
            // Offsets the enum's integer value by 10000, so a type with value 2 gives the TagId
            // "10002".
            fileResInfo.TagId = ((int)DataType + 10000).ToString();
            var dataAndRes = d.First();
            fileResInfo.AbsDownloadPath = dataAndRes.Key;
            fileResInfo.ResPath = dataAndRes.Value;
            CachedResInfo = fileResInfo;
            return true;
        }

        /// <summary>
        /// Same steps as OnMouseDownImage, but takes untyped arguments and casts the second one to
        /// ThingInfo.
        /// </summary>
        private static async void BeginMouseDownImage(object e, object i)
        {
            var thingInfo = i as ThingInfo;

            if (thingInfo.ResPath == SharedVariable.NewText) return;

            try
            {
                if (DataType == DataType.Photo)
                {
                    var iBuildingType = NasUtil.Execute(() => NasUtil.GetBuildingType(TyNames.NasIp, TyNames.NasTargetName)) switch
                    {
                        -1 => 1,
                        1 => 0,
                        _ => -1
                    };

                    if (iBuildingType == -1) return;
                }


                dragStartPoint = MouseUtil.GetPosition();


                await Task.Delay(200);
            }
            catch { }
        }

        /// <summary>
        /// Uses the same pending flag, permission, queue and movement checks as QueryContinueDrag.
        /// It then opens a panel window or starts a download instead of a file drop.
        /// </summary>
        private static void HandleDragOver(object e)
        {
            bool ownsDrag = false;
            try
            {
                if (isDragPending) return;
                isDragPending = true;
                ownsDrag = true;

                var thingInfo = e as ThingInfo;

                if (!PermissionUtil.IsCanUseClassify(thingInfo)) return;

                if (!DownloadApi.IsHaveDownloadQueryByPath(thingInfo)) return;

                var currPoint = MouseUtil.GetPosition();

                if (Math.Abs(currPoint.X - dragStartPoint.X) < 0.00001 &&
                    Math.Abs(currPoint.Y - dragStartPoint.Y) < 0.00001)
                    return;

                if (Math.Abs(currPoint.Y - dragStartPoint.Y) < 0.00001 && Math.Pow(dragStartPoint.X - currPoint.X, 2) +
                    Math.Pow(dragStartPoint.Y - currPoint.Y, 2) > Math.Pow(40, 2))
                {
                    return;
                }

                string fileName = thingInfo.Name;

                // True only when the entry's ResPath equals its Name exactly, compared by ordinal
                // string equality inside the NAS executor.
                var reslut = NasUtil.Execute(() =>
                {
                    string currResPathName = thingInfo.ResPath;

                    if (!currResPathName.Equals(fileName))
                    {
                        return false;
                    }

                    return true;
                });

                Clipboard.SetData(DataFormats.Text, thingInfo.Name);

                IsSelfDragDrop = true;

                var isRight = Mouse.RightButton == MouseButtonState.Pressed;

                // With the download config's IsEnableStrobeSaveing on, the button meaning is
                // swapped, so a left-button drag opens the panel.
                if (GlobalConfigManager.GetDownloadConfig().IsEnableStrobeSaveing)
                    isRight = !isRight;

                if (isRight)
                {
                    // Show is not modal, so the pending flag is released by the finally block as
                    // soon as the window opens.
                    new FilePanelWindow((ResInfo)thingInfo).Show();
                }
                else
                {
                    // A left-button drag downloads the entry only if the path matched its name or
                    // it is a network-path entry; otherwise nothing happens.
                    if (reslut || ((ResInfo)thingInfo).IsNetpathRes)
                    {
                        FileDownloadHelper.DownloadNetpathFile((ResInfo)thingInfo);
                    }
                    else
                    {
                        return;
                    }

                    isDragPending = false;
                }
            }
            catch (Exception ex)
            {
  LogUtil.Debug("----------------QueryContinueDrag--------------" + ex.Message);
            }
            finally
            {
                if (ownsDrag) isDragPending = false;
            }
        }
    }
}
