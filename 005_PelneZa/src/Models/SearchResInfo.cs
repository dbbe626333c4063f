using PelneZa.Enums;

namespace PelneZa.Models
{
    /// <summary>
    /// Query state for one search; the same instance carries paging, filters and the previously
    /// fetched results.
    /// </summary>
    public class SearchResInfo
    {
        /// <summary>
        /// 在搜索页面时候，可以通过keys=****  获取搜索的信息。
        /// </summary>
        /// <param name="type">图片 视频 3d作品 模型展示</param>
        /// <param name="pageIndex">起始页码</param>
        /// <param name="strKey">那么搜索的key</param>
        /// <param name="ress">默认空，表示重新获取结果；不空，表示获取下一页</param>
        /// <summary>
        /// 资源名
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// 搜索来源站点
        /// </summary>
        public string SearchFromSite { get; set; }

        /// <summary>
        /// 名称须含的文字
        /// </summary>
        public string IncludeName { get; set; }

        /// <summary>
        /// 名称不得含的文字
        /// </summary>
        public string ExcludeName { get; set; }

        /// <summary>
        /// 费用筛选（勾选项的代码，逗号分隔）
        /// </summary>
        public string Cost { get; set; }

        /// <summary>
        /// 来源ID
        /// </summary>
        public int SourceId { get; set; }

        /// <summary>
        /// 本地页面的类型
        /// </summary>
        public Enums.LocalPageType LocalPageType { get; set; }

        public SearchResInfo(DataType type, int pageIndex = 0, string strKey = "",ResLstDto ress=null)
        {
            this.pageindex = pageIndex;
            this.res_type = type;
            this.keyword = strKey;
            // A null Ress means the search starts over; a non-null list means the next page is
            // appended to it.
            this.Ress = ress;
        }

        public int pageindex { get; set; }
        /// <summary>
        /// 图片 视频 3d作品 模型展示
        /// </summary>
        public DataType res_type { get; set; }
        public string keyword { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays 0 until a response fills it in.
        /// </summary>
        public int pagecount { get; set; }

        public bool IsLove { get; set; } = false;

        /// <summary>
        /// 本地有文件
        /// </summary>
        public bool IsLocalFile { get; set; } = false;

        public string llids { get; set; }
        public string Renderer { get; set; }
        public string Style { get; set; }
        public string light_atmosphere { get; set; }
        public string light_space { get; set; }
        public string light_type { get; set; }
        public string filteType { get; set; }
        public string classId { get; set; }
        public string oderbyhot { get; set; }

        public ResLstDto Ress { get; set; }
        /// <summary>
        /// 搜索关键词配图
        /// </summary>
        public string ImgUrl { get; set; } = null;

        /// <summary>
        /// 0-9
        /// </summary>
        public int ColorId { get; set; } = 0;

       
    }
}
