using System.Collections.Concurrent;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 缓存文件的缩略图，键由 <see cref="Thumbnail.GetCacheKey"/> 得到。
    /// This program keeps no thumbnails of cache files in memory, so nothing adds entries and
    /// removing (after the cache clean deletes a file) finds nothing.
    /// </summary>
    public class ThumbnailCache
    {
        public static ThumbnailCache Instance { get; } = new ThumbnailCache();

        private readonly ConcurrentDictionary<string, object> items = new ConcurrentDictionary<string, object>();

        public bool Remove(string key, bool fileDeleted)
        {
            return items.TryRemove(key, out _);
        }
    }

    public static class Thumbnail
    {
        /// <summary>
        /// 文件路径（不分大小写）
        /// </summary>
        public static string GetCacheKey(string path)
        {
            return path.ToLowerInvariant();
        }
    }
}
