using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using LocalManagement.Models;
using PelneZa;
using PelneZa.ViewModels.Detail;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// The list members the menus, the drop handler, the list view and GlobalCache call, which only
    /// the piece kept out (MyAddListViewModel.FileActions, another product's bodies) or V2's empty-list tip
    /// defined.
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 拖入文件后打开添加窗口
        /// </summary>
        public async void QuickOpenAddWin(List<string> data)
        {
            // Queued the way the shell's add events queue a path; the add window's file list
            // takes them when it loads.
            if (data == null || !data.Any())
                return;
            GlobalCache.FastPathList.AddRange(data);
            await AddMainViewModel.Show(DataType);
        }

        /// <summary>
        /// 查看源文件: the resource's folder in Explorer
        /// </summary>
        public static void OpenSourceFile(ThingInfo selItem)
        {
            if (selItem == null || !Directory.Exists(selItem.ResPath))
            {
                GlobalInfo.Tip.ShowCenterTip("资源目录不存在");
                return;
            }
            Process.Start("explorer", "\"" + selItem.ResPath + "\"");
        }

        /// <summary>
        /// 删除资源及其源文件, one after another, each through DeleteThing; a deleted one leaves the list
        /// </summary>
        public async void DeleteSourceFile(params ThingInfo[] items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                if (await DeleteThing(item))
                    Items.Remove(item);
            }
        }

        /// <summary>
        /// 列表为空时的添加入口, as AddLocalRes
        /// </summary>
        public async void GoToAddLocalRes()
        {
            await AddMainViewModel.Show(DataType);
        }

        public async void GoToAddOnlineRes()
        {
            await AddMainViewModel.Show(DataType);
        }

        /// <summary>
        /// 双击打开详情: a local resource opens the section's detail page (its "二级页面" service) in
        /// the detail window, an online one the resource detail.
        /// </summary>
        public void OpenDetail(ThingInfo thingInfo)
        {
            if (thingInfo == null)
            {
                return;
            }
            var detailWindow = IoC.Get<ResDetailMainViewModel>();
            if (!thingInfo.IsOnline)
            {
                var key = string.Format(ResourceStrings.ResourceLookup.GetResource(16120), DataType);
                var result = GlobalInfo.Service.IsExist(key) ? GlobalInfo.Service.Invoke(key, thingInfo) : null;
                if (result != null && result.IsOk && result.Data is DetailViewModel detail)
                {
                    _ = detailWindow.ShowItemAsync(detail);
                }
                return;
            }
            if (thingInfo.IsOnlineResCannotDown)
            {
                GlobalInfo.Tip.ShowCenterTip("您没有权限查看作品");
                return;
            }
            detailWindow.AddOrUpdate(thingInfo.GetOnlineResDto(), 2, 0, 0);
        }

        /// <summary>
        /// 写警告文字
        /// </summary>
        public static void WriteWarningText(string resDirPath)
        {
            // The first-commit body stays out of the build in MyAddListViewModel.FileActions.cs: it rests on
            // another product's helpers (warning switch, meme-picture filter, comment-file writer)
            // that this tree lacks, so nothing is written here.
        }
    }
}
