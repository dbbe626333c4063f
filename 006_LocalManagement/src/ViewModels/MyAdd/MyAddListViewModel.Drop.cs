/*
 * Handles a drop onto the list. It ignores drags that started inside the app, gathers file paths
 * either from dropped files or from an image path resolved out of dropped HTML, and passes them to
 * QuickOpenAddWin.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Views.MyAdd;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我的添加 / 列表 ViewModel
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 拖拽释放
        /// </summary>
        public async void Drop(object sender, DragEventArgs e)
        {
            //内部拖拽
            if (ResDragDropUtil.IsSelfDragDrop)
            {
                // Drops are ignored while ResDragDropUtil.IsSelfDragDrop is true, so dragging
                // within the app does not open the add window.
                return;
            }

            //文件
            var filePaths = new List<string>();
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                filePaths.AddRange(FileDropUtil.GetDropFiles(sender, e));
            }
            else
            {
                // Without file data, the dropped HTML text goes to WebDownloadUtil to obtain a
                // local image path. A missing HTML object becomes a null string.
                var html = e.Data.GetData(DataFormats.Html);
                var htmlStr = html == null ? null : html.ToString();
                var filePath = await WebDownloadUtil.GetImagePathByHtml(htmlStr);
                if (string.IsNullOrEmpty(filePath))
                {
                    // With no image path there is nothing to add, so no window opens.
                    return;
                }

                filePaths.Add(filePath);
            }

            // Paths from either branch are passed on together.
            this.QuickOpenAddWin(filePaths);
        }
    }
}
