using System.Collections.Generic;
using System.Linq;

namespace PelneZa.Helpers
{
    /// <summary>
    /// 同步过滤的资源ID：syncFilter 是逗号分隔的ID，下载链接中含有哪个ID，资源就换成那个ID
    /// </summary>
    public static class IdTool
    {
        /// <summary>
        /// 取出同步过滤中的ID（空的过滤得到空列表）
        /// </summary>
        public static void UpdateIdReBypass(string syncFilter, out List<string> ids)
        {
            ids = (syncFilter ?? "").Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
        }

        /// <summary>
        /// 链接中含有的第一个ID；没有时为 null
        /// </summary>
        public static string GetIdByUrl(string url, List<string> ids)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            return ids.FirstOrDefault(p => url.Contains(p));
        }
    }
}
