using PelneZa;
using PelneZa.DownloadTask;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Caches;
using LocalManagement.Extensions;
using LocalManagement.Logs;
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
                // Drags started inside the list would otherwise be re-added as new resources.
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
                // A non-file drop is treated as a web link; if no file can be resolved from it,
                // nothing opens.
                var html = e.Data.GetData(DataFormats.Html);
                var htmlStr = html == null ? null : html.ToString();
                var filePath = await htmlStr.GetFileLinkByFileSwitch();
                if (string.IsNullOrEmpty(filePath))
                {
                    return;
                }

                filePaths.Add(filePath);
            }

            this.QuickOpenAddWin(filePaths);
        }

        /// <summary>
        /// 快速打开添加窗体
        /// </summary>
        public async void QuickOpenAddWin(List<string> data)
        {
            var thingInfo = await MyAddApi.GetMyAddApi().CopyToMyAdd(data);
            // Without resource info there is nothing to check or show, so the window is not
            // opened.
            if (thingInfo == null)
            {
                Logs.Error("添加到我的添加失败");
                return;
            }

            //如果是视频, 并且视频在线资源, 则进入忽略风险程序添加
            var isAdd = false;
            // The quick checks run on a worker thread so the UI stays responsive; isAdd is read
            // only after this await completes.
            await Task.Run(async () =>
            {
                var isVideo = thingInfo.ResApiInfo.res_type == (int)ResTypeEnum.Video;
                var filePath = MyAddUtil.MyAddPath(thingInfo.ResName);
                if (isVideo)
                {
                    isAdd = await LocalManagement.Utils.MyAdd.IgnoreRiskProgram.VideoIgnoreRiskAdd(filePath);
                }
                else
                {
                    var i = thingInfo.ResApiInfo.res_type == (int)ResTypeEnum.Image;
                    var di = new DirectoryInfo(filePath);
                    // Images always take the quick path; any other non-video resource takes it
                    // only when its folder holds no more than FolderIgnoreRiskAddCount files,
                    // otherwise isAdd stays false.
                    if (i || di.GetFilesCount() <= AppConstant.FolderIgnoreRiskAddCount)
                    {
                        isAdd = LocalManagement.Utils.MyAdd.IgnoreRiskProgram.IgnoreRiskAdd(filePath);
                    }
                }
            });

            // Mode 2 tells the add window the quick add succeeded, mode 1 that the full add step
            // is still needed.
            var mainViewModel = new AddMainViewModel(thingInfo, isAdd ? 2 : 1);
            AppViewModel.GetInstance().OpenWindow(mainViewModel);
        }
    }
}
