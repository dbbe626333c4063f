/*
 * Loads the list screen's data and handles two commands. Loading fetches local resources for the
 * current DataType and indexes them by resource id. Adding shows the add view for that type.
 * Upgrading publishes an upgrade-menu message through the global event aggregator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Models.DataBase;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 我添加的列表 ViewModel
    /// </summary>
    public partial class MyAddListViewModel : ScreenEx
    {
        /// <summary>
        /// 加载数据
        /// </summary>
        public async Task<Tuple<Dictionary<string, string>, Dictionary<string, ThingInfo>>> LoadDictionariesAsync()
        {
            // Both cache-directory calls run before the database read, once with each value of the
            // first flag.
            GlobalCache.GetCacheImageDir(true, false);
            GlobalCache.GetCacheImageDir(false, false);

            // 本地
            var things = await MyAddDbUtil.GetAllLocalRes(false, DataType);
            var thingMap = new Dictionary<string, ThingInfo>();
            // The indexer assignment lets a later resource with the same id replace an earlier one
            // instead of throwing.
            foreach (var t in things)
                thingMap[t.ResDetailInfo.Id] = t;

            // The name map is returned empty, since nothing in this method fills it.
            var names = new Dictionary<string, string>();

            return Tuple.Create(names, thingMap);
        }

        /// <summary>
        /// 新增本地资源
        /// </summary>
        public async void AddLocalRes()
        {
            await AddMainViewModel.Show(DataType);
        }

        /// <summary>
        /// 打开升级
        /// </summary>
        public async void OpenUpgrade()
        {
            var @as = new MainShowMenuControlInfo();
            @as.ShowType = HomeMenuType.Upgrade;
            @as.DataType = DataType;
            // The method is async void, so callers cannot await the publish or observe its
            // exceptions.
            var x = new Result<MainShowMenuControlInfo>("打开升级界面", @as);
            var v = GlobalInfo.Aggregator.PublishOnUIThreadAsync(x);

            await v;
        }
    }
}
