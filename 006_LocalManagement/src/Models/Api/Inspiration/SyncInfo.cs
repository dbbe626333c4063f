/*
 * Holds one page of a paged list of collections: the page number, the page size, the total count
 * and the items on that page. The page starts at 1 and the size at 10, so an untouched instance
 * describes the first ten items.
 */
using Caliburn.Micro;
using System.Collections.Generic;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 图片同步
    /// </summary>
    public class SyncInfo
    {
        /// <summary>
        /// 当前页数
        /// </summary>
        private int _page = 1;
        public int page
        {
            get => _page;
            set
            {
                _page = value;
            }
        }

        /// <summary>
        /// 每页显示的数量
        /// </summary>
        private int _pageSize = 10;
        public int pageSize
        {
            get => _pageSize;
            set
            {
                _pageSize = value;
            }
        }

        /// <summary>
        /// 总数
        /// </summary>
        private int _total = 0;
        /// <summary>
        /// Defaults to 0 until set, and nothing checks it against page, pageSize or list.Count.
        /// </summary>
        public int total
        {
            get => _total;
            set
            {
                _total = value;
            }
        }

        /// <summary>
        /// 列表
        /// </summary>
        private List<CollectionInfo> _list = new List<CollectionInfo>();

        public List<CollectionInfo> list { get => _list; set => _list = value; }

    }
}
