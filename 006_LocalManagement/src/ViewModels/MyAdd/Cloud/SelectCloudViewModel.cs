/*
 * Shows a small fixed-size modal dialog where the user picks whether one resource should be
 * uploaded to the cloud or downloaded from it. Show builds the view model around the given
 * ThingInfo and opens it through WindowManager. Each choice closes this dialog first, then opens
 * the matching upload or download view with the same ThingInfo.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using System.Collections.Generic;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public class SelectCloudViewModel : ScreenEx
    {
        /// <summary>
        /// 资源的相关信息
        /// </summary>
        private readonly ThingInfo thingInfo;

        public SelectCloudViewModel(ThingInfo thingInfo)
        {
            this.DisplayName = "上传封面至云端";
            this.thingInfo = thingInfo;
        }

        /// <summary>
        /// 将本地资源上传至云端
        /// </summary>
        public async void UploadLocalResToCloud()
        {
            // The dialog is closed before the next view opens, so the two dialogs are never shown
            // at once.
            await this.TryCloseAsync(true);
            // The single resource is wrapped in a one-element array to suit the Show call that
            // takes an array of ThingInfo.
            UploadLocalResViewModel.Show(new ThingInfo[] { this.thingInfo });
        }

        /// <summary>
        /// 从云端下载本地资源
        /// </summary>
        public async void DownloadLocalResFromCloud()
        {
            await this.TryCloseAsync(true);
            DownloadLocalResViewModel.Show(new ThingInfo[] { this.thingInfo });
        }

        /// <summary>
        /// 显示模态对话框
        /// </summary>
        public async static void Show(ThingInfo thingInfo)
        {
            //创建并打开窗口
            var viewModel = new SelectCloudViewModel(thingInfo);
            // WindowManager sets each key as a property on the new window, giving a 400 by 200
            // dialog that cannot be resized.
            var settings = new Dictionary<string, object>()
            {
                ["Height"] = 200,
                ["Width"] = 400,
                ["ResizeMode"] = ResizeMode.NoResize
            };
            // The await finishes only once the dialog is closed.
            await new WindowManager().ShowDialogAsync(viewModel, null, settings);
        }
    }
}
