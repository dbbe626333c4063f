/*
 * Stores a path and, optionally, three strings parsed from a descriptor whose parts are separated
 * by '@' and '-'; the parsed values are fixed once built.
 */
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd.Single {
    /// <summary>
    /// 路径信息
    /// </summary>
    public class PathInfo
    {
        /// <summary>
        /// The three parsed properties stay null with this constructor.
        /// </summary>
        public PathInfo(string path)
        {
            Path = path;

        }


        public PathInfo(string path, string str)
        {
            Path = path;
            // For example, "1.0@2-3" gives MaxVersion "1.0", MaxRenderer "2" and RendererVersion
            // "3". Without '@', all three come from the same whole string.
            var split = str.Split('@');
            rendererVersion = split.Last().Split('-').Last();
            maxRenderer = split.Last().Split('-').First();
            maxVersion = split.First();
        }

        /// <summary>
        /// 具体路径
        /// </summary>
        public string Path { get;  set; }
        
        public string MaxVersion => maxVersion;

        public string MaxRenderer => maxRenderer;
        
        public string RendererVersion => rendererVersion;
        private readonly string maxVersion;
        private readonly string maxRenderer;
        private readonly string rendererVersion;
    }
}
