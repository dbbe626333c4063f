/*
 * Wraps one page of SearchImageApiInfo records together with its page number, page size and total
 * count.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.SearchImage
{
    public class SearchImageApiInfoResult
    {
        private int _page = 0;
        private int _pagesize = 0;
        private int _total = 0;
        /// <summary>
        /// Starts as an empty list, not null, though the setter can still replace it with null.
        /// </summary>
        private List<SearchImageApiInfo> _list = new List<SearchImageApiInfo>();

        public int page { get => _page; set { _page = value; } }
        public int pageSize { get => _pagesize; set { _pagesize = value; } }
        public int total { get => _total; set { _total = value; } }
        public List<SearchImageApiInfo> list { get => _list; set { _list = value; } }
    }
}
