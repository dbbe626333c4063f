using PelneZa.Enums;
using LocalManagement.Controls;
using LocalManagement.Models;
using LocalManagement.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Web;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : PelneZa.ScreenEx
    {
        async void FastPicAddClick()
        {
            try
            {
                // The menu closes before the permission check, so it also closes when adding is
                // refused.
                this.HideMenu(true);
                if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
                {
                    return;
                }
                // Only a picture with a path qualifies (image sizes are not stored here); if none
                // does, or ImageList is null, null is still queued.
                var img = this.ResInfo.ImageList?.FirstOrDefault(x => !string.IsNullOrEmpty(x.ImageRelativePath));
                var relativePath = img?.ImageRelativePath;
                GlobalCache.FastPicPathList.Add(relativePath);
                await ViewModels.MyAdd.AddMainViewModel.Show(DataType);
            }
            catch (Exception ex)
            {
            }
        }

    }
}
