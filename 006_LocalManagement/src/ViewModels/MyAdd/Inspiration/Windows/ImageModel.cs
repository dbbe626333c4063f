using PelneZa;
using LocalManagement.Models.Inspiration;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 瀑布流模型
    /// </summary>
    public class ImageModel : NotifyBase
    {
        readonly InspirationInfo inspirationInfo;
        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="info"></param>
        public ImageModel(InspirationInfo info)
        {
            inspirationInfo = info;
            // The cover URL is shown first, so the view has a source before the queued cache check
            // runs.
            Thumbnail = info.CoverImageUrl;
            name = info.ResName;
            LoadImage(info.CoverImageUrl);//当构造时尝试判断网络缓存情况
        }

        /// <summary>
        /// 素材唯一信息
        /// </summary>
        public InspirationInfo InspirationInfo => inspirationInfo;

        readonly string name;

        /// <summary>
        /// 名词
        /// </summary>
        public string Name => name;

        object thumbnail;

        /// <summary>
        /// 缩略图显示处理
        /// </summary>
        public object Thumbnail
        {
            get { return thumbnail; }
            set
            {
                Set(ref thumbnail, value);
            }
        }

        /// <summary>
        /// 子线程中访问缓存、判断索引
        /// </summary>
        /// <param name="link"></param>
        void LoadImage(string link)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                string url = null;
                // The ".c.png" lookup only tests whether a cached copy exists. The url actually
                // used comes from the two-argument call.
                if (GlobalCache.GetCacheImageUrl(false, link, ".c.png", true) != null)
                {
                    //已有缓存，直接加载
                    url = GlobalCache.GetCacheImageUrl(false, link);
                }
                // Any non-null url other than the Default.Background resource string replaces the cover URL
                // and ends the work. The later check runs only when url is null or matches that resource.
                if (url != null && url != "Default.Background".FindStaticResources() as string)
                {
                    //获取到加载成功的索引
                    Thumbnail = url;
                    return;
                }
                //没有缓存或尝试缩略图加载失败，改用原图，需要再下载一遍并缓存 将标记是否已经请求过
                if (url == GlobalCache.GetCacheImageUrl(false, link))
                {
                    //无论是否需要下载文件（不需要说明这个文件已经在别的地方被下载了） 都需要刷新索引
                    Thumbnail = url;
                }
            });
        }
    }
}
