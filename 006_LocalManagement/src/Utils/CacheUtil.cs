using PelneZa;

namespace LocalManagement.Utils
{
    /// <summary>
    /// 页面数据的缓存方式
    /// </summary>
    public enum Key_PageCacheType
    {
        /// <summary>
        /// 只在第一次打开视图时加载数据
        /// </summary>
        仅缓存第1次启动时的数据,
    }

    /// <summary>
    /// 页面数据缓存
    /// </summary>
    public static class CacheUtil
    {
        /// <summary>
        /// 设置页面的数据缓存方式。唯一的方式（第一次打开视图时加载，之后沿用）正是 ScreenEx
        /// 本身的做法（LoadData 只在第一次 OnViewLoaded 时调用），所以不需再改动页面。
        /// </summary>
        public static void SetPageCache(ScreenEx page, Key_PageCacheType cacheType)
        {
        }
    }
}
