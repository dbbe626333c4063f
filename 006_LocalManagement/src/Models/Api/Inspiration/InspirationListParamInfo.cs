/*
 * Gathers the parameters for an inspiration list query into one object and turns them into a
 * string. The constructor sets one-based paging: page 1, 100 items per page and OrderByTime 0.
 * Properties marked with a Description attribute name the key for their value. ToString takes the
 * dictionary from the inherited GetDictionary, passes it to JsonHelper.JsonSerializer and returns
 * the string it produces.
 */
using PelneZa;
using LocalManagement.Utils;
using System.Collections.Generic;
using System.ComponentModel;

namespace LocalManagement.Models.Api.Inspiration
{
    public class InspirationListParamInfo : PropertyUtil
    {
        /// <summary>
        /// Paging starts at 1, not 0, so a caller that wants the first page doesn't need to set
        /// PageIndex.
        /// </summary>
        public InspirationListParamInfo()
        {
            PageIndex = 1;
            PageCount = 100;
            OrderByTime = 0;
        }

        #region Api接口参数属性
        private int _Pageindex;
        /// <summary>
        /// The attribute text, not the property name, is the key for the value, so renaming the
        /// property alone doesn't change the key "pageindex".
        /// </summary>
        [Description("pageindex")]
        public int PageIndex
        {
            get { return _Pageindex; }
            set
            {
                _Pageindex = value;
            }
        }

        private int _Pagecount;
        [Description("pagecount")]
        public int PageCount
        {
            get { return _Pagecount; }
            set
            {
                _Pagecount = value;
            }
        }

        /// <summary>
        /// Tag ids are held as one string rather than a list, so any joining of several ids into it
        /// is up to the caller.
        /// </summary>
        private string _TagIds;
        [Description("tag_id")]
        public string TagIds
        {
            get { return _TagIds; }
            set
            {
                _TagIds = value;
            }
        }

        /// <summary>
        /// These ids are nullable, so null (not set) stays distinct from an id of 0.
        /// </summary>
        private int? _ColorId;
        [Description("color")]
        public int? ColorId
        {
            get { return _ColorId; }
            set
            {
                _ColorId = value;
            }
        }

        private int? _ClassId;
        [Description("class_id")]
        public int? ClassId
        {
            get { return _ClassId; }
            set
            {
                _ClassId = value;
            }
        }

        private int? _GroupId;
        [Description("group_id")]
        public int? GroupId
        {
            get { return _GroupId; }
            set
            {
                _GroupId = value;
            }
        }

        private int _OrderByTime;
        [Description("order_by_time")]
        public int OrderByTime
        {
            get { return _OrderByTime; }
            set
            {
                _OrderByTime = value;
            }
        }

        /// <summary>
        /// The width filter is a string, not a number, so no range or format check happens here.
        /// </summary>
        private string _FilterImgWidth;
        /// <summary>
        /// 图片宽度
        /// </summary>
        [Description("filter_width")]
        public string FilterImgWidth
        {
            get { return _FilterImgWidth; }
            set
            {
                _FilterImgWidth = value;
            }
        }

        private string _FilterImgHeight;
        /// <summary>
        /// 图片高度
        /// </summary>
        [Description("filter_height")]
        public string FilterImgHeight
        {
            get { return _FilterImgHeight; }
            set
            {
                _FilterImgHeight = value;
            }
        }

        private string _Keyword;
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
        /// This is the only property here with no Description attribute. Its value is set and read
        /// by callers to track paging state.
        /// </summary>
        private bool _IsDataEnd;
        /// <summary>
        /// 是否已到最后一页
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
        /// The backing field and the key "image" have different names from the SearchImage
        /// property, so search by name carefully when changing it.
        /// </summary>
        private string _ImgBase64;
        /// <summary>
        /// 搜索图片
        /// </summary>
        [Description("image")]
        public string SearchImage
        {
            get { return _ImgBase64; }
            set
            {
                _ImgBase64 = value;
            }
        }

        

        #endregion


        /// <summary>
        /// Each call builds a fresh dictionary from the current property values, so the string
        /// reflects any changes made since construction.
        /// </summary>
        public override string ToString()
        {
            string data = JsonHelper.JsonSerializer<Dictionary<string, object>>(this.GetDictionary());
            return data;
        }
    }
}
