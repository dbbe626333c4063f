using System.Collections.Concurrent;

namespace Panorama.API
{
    /// <summary>
    /// Image URLs of the panoramas loaded, by image id.
    /// </summary>
    public static class ImageCacheMap
    {
        static readonly ConcurrentDictionary<int, string> map = new ConcurrentDictionary<int, string>();

        public static void AddOrUpdate(int id, string url)
        {
            map[id] = url;
        }
    }
}
