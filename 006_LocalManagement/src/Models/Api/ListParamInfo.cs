/*
 * Holds the query parameters for a paged resource list request: page position and size, resource
 * type, sort order, and a range of filter values. Most properties carry a
 * System.ComponentModel.Description key, such as "pageindex" or "res_type", that differs from the
 * property name, while ListType and IsDataEnd carry none. The constructors fill in the paging and
 * sort defaults and the resource type from a DataType, and the second constructor also records a
 * ListType. Every setter stores its value as given, with no checks, so range and format rules for
 * the comma-separated filters are left to whoever reads the object.
 */
using PelneZa;
using LocalManagement.Utils;
using LocalManagement.Enums;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 列表查询参数模型
    /// </summary>
    public class ListParamInfo: PropertyUtil
    {
        /// <summary>
        /// The constructors set this to 1, but nothing here stops zero or a negative number being
        /// stored later.
        /// </summary>
        private int _pageIndex;

        /// <summary>
        /// 第几页
        /// </summary>
        [System.ComponentModel.Description("pageindex")]
        public int PageIndex
        {
            get => _pageIndex;
            set
            {
                _pageIndex = value;
            }
        }

        /// <summary>
        /// Page size, which defaults to 100 from the constructors; it is stored unchecked, so 0 or
        /// a negative size is accepted as is.
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// 每页多少条数据
        /// </summary>
        [System.ComponentModel.Description("pagecount")]
        public int PageCount
        {
            get => _pageCount;
            set
            {
                _pageCount = value;
            }
        }

        /// <summary>
        /// After construction this holds the numeric value of the DataType passed in, so a member
        /// whose underlying value is 2 makes ResType 2; a later set may store any int, even one
        /// with no matching member.
        /// </summary>
        private int _resType;
        /// <summary>
        /// 资源类型
        /// </summary>
        [System.ComponentModel.Description("res_type")]
        public int ResType
        {
            get => _resType;
            set
            {
                _resType = value;
            }
        }

        /// <summary>
        /// Defaults to 1 in the constructors; the int is stored without checking it against any
        /// known sort type.
        /// </summary>
        private int _orderType;
        /// <summary>
        /// 排序类型
        /// </summary>
        [System.ComponentModel.Description("order_type")]
        public int OrderType
        {
            get => _orderType;
            set
            {
                _orderType = value;
            }
        }

        /// <summary>
        /// Defaults to 0 in the constructors and, like the other sort field, is stored unchecked.
        /// </summary>
        private int _orderDirection;
        /// <summary>
        /// 排序方向
        /// </summary>
        [System.ComponentModel.Description("order_direction")]
        public int OrderDirection
        {
            get => _orderDirection;
            set
            {
                _orderDirection = value;
            }
        }

        /// <summary>
        /// No constructor sets this, so it stays null until assigned.
        /// </summary>
        private string _dataSource;
        /// <summary>
        /// 数据源
        /// </summary>
        [System.ComponentModel.Description("data_source")]
        public string DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
            }
        }

        /// <summary>
        /// 文件状态
        /// 10：本地已下载
        /// 30：更新文件（不可用）
        /// </summary>
        [System.ComponentModel.Description("file_status")]
        public int? FileStatus { get; set; }

        /// <summary>
        /// 下载分类id
        /// </summary>
        [System.ComponentModel.Description("down_class_id")]
        public int? DownClassId { get; set; }

        /// <summary>
        /// 本地分类id
        /// </summary>
        [System.ComponentModel.Description("local_class_id")]
        public int? LocalClassId { get; set; }

        /// <summary>
        /// 当前选中的本地分类id
        /// </summary>
        [System.ComponentModel.Description("current_local_class_id")]
        public int? CurrentLocalClassId { get; set; }

        /// <summary>
        /// The comma-separated list is kept as one raw string, so "3,7" stays "3,7" here, with no
        /// splitting, trimming or duplicate removal.
        /// </summary>
        private string _styleId;
        /// <summary>
        /// 制作风格id，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("style_id")]
        public string StyleId
        {
            get => _styleId;
            set
            {
                _styleId = value;
            }
        }

        private string _tagId;
        /// <summary>
        /// 标签id，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("tag_id")]
        public string TagId
        {
            get => _tagId;
            set
            {
                _tagId = value;
            }
        }

        /// <summary>
        /// Backs StarLevel, whose summary gives values 0 to 5 with 0 meaning not collected; nothing
        /// here enforces that range or the comma format.
        /// </summary>
        private string _startLevel;
        /// <summary>
        /// 收藏级别[0,1,2,3,4,5]0表示未收藏，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("star_level")]
        public string StarLevel
        {
            get => _startLevel;
            set
            {
                _startLevel = value;
            }
        }

        /// <summary>
        /// Stored as one raw string, so version bounds and separators are not checked here.
        /// </summary>
        private string _rendererVersion;
        /// <summary>
        /// 引擎版本号[0-xxxx]，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("renderer_version")]
        public string RendererVersion
        {
            get => _rendererVersion;
            set
            {
                _rendererVersion = value;
            }
        }

        /// <summary>
        /// The allowed words day, evening and night come from the summary only; any string is
        /// accepted.
        /// </summary>
        private string _lightAtmosphere;
        /// <summary>
        /// 灯光氛围，支持[day,evening,night]，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("light_atmosphere")]
        public string LightAtmosphere
        {
            get => _lightAtmosphere;
            set
            {
                _lightAtmosphere = value;
            }
        }

        private string _lightSpace;
        /// <summary>
        /// 灯光空间，支持[interior,exterior]，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("light_space")]
        public string LightSpace
        {
            get => _lightSpace;
            set
            {
                _lightSpace = value;
            }
        }

        private string _lightType;
        /// <summary>
        /// 灯光类型，支持[artificial,natural]，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("light_type")]
        public string LightType
        {
            get => _lightType;
            set
            {
                _lightType = value;
            }
        }

        /// <summary>
        /// SearchImage's summary gives an image url priority over this keyword, yet both can be set
        /// on the same object at once.
        /// </summary>
        private string _keyword;
        /// <summary>
        /// 搜索关键词
        /// </summary>
        [System.ComponentModel.Description("keyword")]
        public string Keyword
        {
            get => _keyword;
            set
            {
                _keyword = value;
            }
        }

        /// <summary>
        /// It has no Description key, unlike most properties here, and no constructor sets it, so
        /// it starts false.
        /// </summary>
        private bool _isDataEnd;
        public bool IsDataEnd
        {
            get => _isDataEnd;
            set
            {
                _isDataEnd = value;
            }
        }

        private string _searchImage;
        /// <summary>
        /// 搜索图url，优先级大于搜索词
        /// </summary>
        [System.ComponentModel.Description("image")]
        public string SearchImage
        {
            get => _searchImage;
            set
            {
                _searchImage = value;
            }
        }

        /// <summary>
        /// 列表类型（常用/我添加的/我收藏的/我下载的），不作为参数提交
        /// </summary>
        public ListType ListType { get; set; }

        /// <summary>
        /// 收藏夹id
        /// </summary>
        [System.ComponentModel.Description("collect_class_id")]
        public int? CollectClassId { get; set; }

        /// <summary>
        /// 收藏的风格id，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("collect_style_id")]
        public string CollectStyleId { get; set; }

        /// <summary>
        /// 费用类型，多个逗号分开
        /// </summary>
        [System.ComponentModel.Description("cost_type")]
        public string CostType { get; set; }

        /// <summary>
        /// 云端状态
        /// </summary>
        [System.ComponentModel.Description("cloud_status")]
        public int? CloudStatus { get; set; }

        /// <summary>
        /// 已下载资源的id，逗号分开
        /// </summary>
        [System.ComponentModel.Description("file_status_down_jalvo_dor_ids")]
        public string FileStatusDownJalvoDorIds { get; set; }

        /// <summary>
        /// 本地资源的id，逗号分开
        /// </summary>
        [System.ComponentModel.Description("file_status_local_res_ids")]
        public string FileStatusLocalResIds { get; set; }

        /// <summary>
        /// Sets page 1, 100 per page, OrderType 1, OrderDirection 0 and ResType from the cast
        /// dataType. Every other property keeps its type default, so nullable ints and strings stay
        /// null and ListType holds its enum default.
        /// </summary>
        public ListParamInfo(DataType dataType)
        {
            PageIndex = 1;
            PageCount = 100;
            ResType = (int) dataType;
            OrderType = 1;
            OrderDirection = 0;
        }

        /// <summary>
        /// Runs the DataType constructor first through this(dataType), so all paging and sort
        /// defaults are in place before ListType is assigned.
        /// </summary>
        public ListParamInfo(ListType listType, DataType dataType) : this(dataType)
        {
            ListType = listType;
        }
    }
}
