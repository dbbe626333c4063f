using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace LocalManagement.Utils
{
    /// <summary>
    /// Dragging a resource out of the lists (into 3ds Max or the Explorer), and the files of its
    /// data type it carries.
    /// </summary>
    public abstract partial class ResDragDropUtil
    {
        private static Point dragStartPoint;

        private static bool isDragPending;

        /// <summary>
        /// Set while a drag started here is in progress, so the lists' own drop handlers skip it.
        /// </summary>
        public static bool IsSelfDragDrop { get; set; }

        /// <summary>
        /// Records where the press happened; QueryContinueDrag starts the drag once the pointer
        /// has moved from there.
        /// </summary>
        public static void OnMouseDownImage(object sender, object resInfo)
        {
            dragStartPoint = GetMousePosition();
        }

        /// <summary>
        /// Starts the drag when the pointer has moved since the press: a local resource carries
        /// its files, an online one its CommonResInfo.
        /// </summary>
        public static void QueryContinueDrag(object resInfo)
        {
            if (isDragPending) return;
            if (GetMousePosition() == dragStartPoint) return;

            object data;
            if (resInfo is ThingInfo thingInfo)
            {
                if (!PermissionUtil.IsCanUseClassify(thingInfo)) return;
                if (!PermissionUtil.IsCanOperate(thingInfo.DataType, OperateType.download)) return;
                var files = (thingInfo.IsRelated ? GetDataTypeFilesByRelatedRes(thingInfo).Keys.ToArray() : new[] { thingInfo.ResPath })
                    .Where(f => File.Exists(f) || Directory.Exists(f)).ToArray();
                if (!files.Any()) return;
                data = new DataObject(DataFormats.FileDrop, files);
            }
            else if (resInfo is CommonResInfo commonResInfo)
            {
                data = commonResInfo;
            }
            else
            {
                return;
            }

            isDragPending = true;
            IsSelfDragDrop = true;
            try
            {
                DragDrop.DoDragDrop(Application.Current.MainWindow, data, DragDropEffects.Copy | DragDropEffects.Move);
            }
            finally
            {
                isDragPending = false;
                IsSelfDragDrop = false;
            }
        }

        /// <summary>
        /// The data-type files under resRootDir (the resource's own path when empty), keyed by
        /// path, valued by file name. Related resources have none here.
        /// </summary>
        public static Dictionary<string, string> GetDataTypeFiles(ThingInfo resInfo, string resRootDir = "")
        {
            var rendererFiles = new Dictionary<string, string>();
            if (resInfo.IsRelated)
                return rendererFiles;

            if (string.IsNullOrEmpty(resRootDir))
                resRootDir = resInfo.ResPath;
            if (!File.Exists(resRootDir) && !Directory.Exists(resRootDir))
            {
                GlobalInfo.Tip.ShowCenterTip("路径没有自动获取成功，请拖拽文件获取");
                return rendererFiles;
            }

            foreach (var file in GetDataTypeFilesOfPath(resInfo.DataType, resRootDir))
                rendererFiles[file] = Path.GetFileName(file);
            if (!rendererFiles.Any())
                GlobalInfo.Tip.ShowCenterTip($"{resInfo.DataType.GetEnumDescription()}路径错误:");
            return rendererFiles;
        }

        /// <summary>
        /// The data-type files of a related resource's renderer paths, keyed by path, valued
        /// "renderer-file name".
        /// </summary>
        public static Dictionary<string, string> GetDataTypeFilesByRelatedRes(ThingInfo resInfo)
        {
            var rendererFiles = new Dictionary<string, string>();
            if (!resInfo.IsRelated)
                return rendererFiles;

            var rendererTypeList = GlobalCache.GetRendererTypeList(resInfo.DataType, true);
            foreach (var rendererPath in resInfo.RendererList ?? new List<RendererPath>())
            {
                var simpleName = rendererTypeList.FirstOrDefault(t => $"{t.Id}" == rendererPath.RendererId)?.SimpleName;
                foreach (var path in rendererPath.Paths ?? new List<string>())
                {
                    foreach (var file in GetDataTypeFilesOfPath(resInfo.DataType, path))
                        rendererFiles[file] = $"{simpleName}-{Path.GetFileName(file)}";
                }
            }
            if (!rendererFiles.Any())
                GlobalInfo.Tip.ShowCenterTip("文件路径错误");
            return rendererFiles;
        }

        private static List<string> GetDataTypeFilesOfPath(DataType dataType, string path)
        {
            var suffixes = FileDropUtil.GetFileSuffixesInfo(dataType);
            var files = new List<string>();
            if (File.Exists(path))
                files.Add(path);
            else if (Directory.Exists(path))
                files.AddRange(Directory.GetFiles(path, "*", SearchOption.AllDirectories));
            return files.Where(f => suffixes.Contains(Path.GetExtension(f).ToLowerInvariant())).ToList();
        }

        private static Point GetMousePosition()
        {
            var point = new System.Drawing.Point();
            Win32Mouse.GetCursorPos(ref point);
            return new Point(point.X, point.Y);
        }
    }
}
