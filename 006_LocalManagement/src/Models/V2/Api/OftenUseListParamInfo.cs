/*
 * Holds the query settings for one page of a resource list of a given DataType: paging, ordering,
 * a file status with two id lists, class ids, several string filters, a keyword and an image
 * search. The constructor fixes the starting page, page size, order and resource type, and callers
 * then set whichever filters apply through the properties. Each property but IsDataEnd carries a
 * Description attribute with a lowercase key name. Every setter stores its value unchanged with no
 * check, so a zero or negative page count passes through as given.
 */
using System.ComponentModel;
using LocalManagement.Utils;
using PelneZa;

namespace LocalManagement.Models.V2.Api
{
    public class OftenUseListParamInfo:PropertyUtil
    {
        private int _PageIndex;
        private int _PageCount;
        private int _ResType;
        /// <summary>
        /// Nullable so that an unset status, which is null, stays distinct from a status of 0; the
        /// constructor leaves it null.
        /// </summary>
        private int? _FileStatus;
        private string _FileStatusDownJalvoDorIds;
        private string _FileStatusLocalResIds;
        private int _OrderDirection;
        private int _OrderType;
        private string _DataSource;
        /// <summary>
        /// The three class id fields are nullable and start as null, so no class given stays
        /// distinct from a class id of 0.
        /// </summary>
        private int? _DownClassId;
        private int? _LocalClassId;
        private int? _CurrentLocalClassId;
        private string _StyleId;
        private string _TagId;
        private string _StarLevel;
        private string _RendererVersion;
        private string _LightAtmosphere;
        private string _LightSpace;
        private string _LightType;
        private string _Keyword;
        private bool _IsDataEnd;
        private string _SearchImage;
        private string _SearchImageJalvoDorIds;

        #region builder

        /// <summary>
        /// Starts at page 1 with 100 items per page, OrderType 1 and OrderDirection 0. ResType
        /// takes the enum's underlying integer, so a DataType member whose value is 3 gives ResType
        /// 3. All other fields keep their defaults: null for the strings and nullable ints, and
        /// false for IsDataEnd.
        /// </summary>
        public OftenUseListParamInfo(DataType dataType)
        {
            // Pages are counted from 1 here, so stepping to the second page means setting
            // PageIndex to 2.
            PageIndex = 1;
            PageCount = 100;
            ResType = (int) dataType;
            OrderType = 1;
            OrderDirection = 0;
        }

        #endregion

        #region properties

        [Description("pageindex")]
        public int PageIndex
        {
            get { return _PageIndex; }
            set
            {
                _PageIndex = value;
            }
        }

        [Description("pagecount")]
        public int PageCount
        {
            get { return _PageCount; }
            set
            {
                _PageCount = value;
            }
        }

        [Description("res_type")]
        public int ResType
        {
            get { return _ResType; }
            set
            {
                _ResType = value;
            }
        }
        
        [Description("file_status")]
        public int? FileStatus
        {
            get { return _FileStatus; }
            set
            {
                _FileStatus = value;
            }
        }

        /// <summary>
        /// Key name down_ll_ids; the string is stored as given, with no splitting or format check
        /// on the ids it holds.
        /// </summary>
        [Description("down_ll_ids")]
        public string FileStatusDownJalvoDorIds
        {
            get { return _FileStatusDownJalvoDorIds; }
            set
            {
                _FileStatusDownJalvoDorIds = value;
            }
        }

        /// <summary>
        /// Sent under local_res_ids. It pairs with FileStatusDownJalvoDorIds as the two id lists
        /// beside FileStatus.
        /// </summary>
        [Description("local_res_ids")]
        public string FileStatusLocalResIds
        {
            get { return _FileStatusLocalResIds; }
            set
            {
                _FileStatusLocalResIds = value;
            }
        }


        /// <summary>
        /// Starts at 0 from the constructor, and any int is accepted.
        /// </summary>
        [Description("order_direction")]
        public int OrderDirection
        {
            get { return _OrderDirection; }
            set
            {
                _OrderDirection = value;
            }
        }

        [Description("order_type")]
        public int OrderType
        {
            get { return _OrderType; }
            set
            {
                _OrderType = value;
            }
        }

        [Description("data_source")]
        public string DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
            }
        }

        [Description("down_class_id")]
        public int? DownClassId
        {
            get { return _DownClassId; }
            set
            {
                _DownClassId = value;
            }
        }

        [Description("local_class_id")]
        public int? LocalClassId
        {
            get { return _LocalClassId; }
            set
            {
                _LocalClassId = value;
            }
        }

        /// <summary>
        /// Kept apart from LocalClassId under its own key, so both can be set at once with
        /// different values.
        /// </summary>
        [Description("current_local_class_id")]
        public int? CurrentLocalClassId
        {
            get { return _CurrentLocalClassId; }
            set
            {
                _CurrentLocalClassId = value;
            }
        }

        [Description("style_id")]
        public string StyleId
        {
            get { return _StyleId; }
            set
            {
                _StyleId = value;
            }
        }

        [Description("tag_id")]
        public string TagId
        {
            get { return _TagId; }
            set
            {
                _TagId = value;
            }
        }

        /// <summary>
        /// Held as text, not a number, so no numeric range is enforced here.
        /// </summary>
        [Description("star_level")]
        public string StarLevel
        {
            get { return _StarLevel; }
            set
            {
                _StarLevel = value;
            }
        }

        [Description("renderer_version")]
        public string RendererVersion
        {
            get { return _RendererVersion; }
            set
            {
                _RendererVersion = value;
            }
        }

        [Description("light_atmosphere")]
        public string LightAtmosphere
        {
            get { return _LightAtmosphere; }
            set
            {
                _LightAtmosphere = value;
            }
        }
        [Description("light_space")]
        public string LightSpace
        {
            get { return _LightSpace; }
            set
            {
                _LightSpace = value;
            }
        }
        [Description("light_type")]
        public string LightType
        {
            get { return _LightType; }
            set
            {
                _LightType = value;
            }
        }
        [Description("keyword")]
        public string Keyword
        {
            get { return _Keyword; }
            set
            {
                _Keyword = value;
            }
        }
        
        /// <summary>
        /// The only property with no Description attribute, so it has no key name. It starts false
        /// and changes only when a caller sets it.
        /// </summary>
        public bool IsDataEnd
        {
            get { return _IsDataEnd; }
            set
            {
                _IsDataEnd = value;
            }
        }

        /// <summary>
        /// Null until set; there is no check that SearchImageJalvoDorIds is set along with it.
        /// </summary>
        [Description("image")]
        public string SearchImage
        {
            get { return _SearchImage; }
            set
            {
                _SearchImage = value;
            }
        }

        [Description("ll_ids")]
        public string SearchImageJalvoDorIds
        {
            get { return _SearchImageJalvoDorIds; }
            set
            {
                _SearchImageJalvoDorIds = value;
            }
        }



        #endregion
    }
}
