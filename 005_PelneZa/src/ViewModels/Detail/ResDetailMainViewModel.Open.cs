using System.Threading.Tasks;
using Caliburn.Micro;

namespace PelneZa.ViewModels.Detail
{
    /// <summary>
    /// 详情窗口的入口：其他模块用 IoC 取得这个单例，在窗口中打开资源
    /// </summary>
    public partial class ResDetailMainViewModel
    {
        /// <summary>
        /// 打开详情的来源
        /// </summary>
        public enum EntryChannel
        {
            OnlineWallpaperList,
            CollectList
        }

        /// <summary>
        /// 在详情窗口中新开一页显示资源：type 1 本地资源，2 在线资源。
        /// 在线资源的详情页由首页模块的 "GetDetailContent" 服务给出；没有该服务时和本地资源一样用 <see cref="Show"/>
        /// </summary>
        public void AddOrUpdate(object resInfo, int type, int pageIndex, int searchSource)
        {
            if (type == 2 && GlobalInfo.Service.IsExist("GetDetailContent"))
            {
                var result = GlobalInfo.Service.Invoke("GetDetailContent", resInfo);
                if (result.IsOk && result.Data is IScreen content)
                {
                    ShowItemAsync(content);
                    return;
                }
            }
            Show(resInfo, 1);
        }

        /// <summary>
        /// 从列表打开资源：在线壁纸列表的是在线资源，收藏列表的是本地资源
        /// </summary>
        public void LoadData(object resInfo, EntryChannel channel)
        {
            AddOrUpdate(resInfo, channel == EntryChannel.OnlineWallpaperList ? 2 : 1, 0, 0);
        }

        /// <summary>
        /// 显示窗口并激活这个标签页
        /// </summary>
        public async Task ShowItemAsync(IScreen item)
        {
            SetTop();
            await ActivateItemAsync(item);
        }

        /// <summary>
        /// 离开详情窗口：关闭窗口
        /// </summary>
        public void FocusOut(object a)
        {
            TryCloseAsync();
        }
    }
}
