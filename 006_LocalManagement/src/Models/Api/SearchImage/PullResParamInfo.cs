/*
 * Holds the page index, page count, resource source and last sync time for a paged request. Each
 * property carries a Description key that differs from its own name, such as res_source for
 * ResSource.
 */
using System.ComponentModel;
using LocalManagement.Utils;

namespace LocalManagement.Models.Api.SearchImage
{
    public class PullResParamInfo:PropertyUtil
    {
        private int _pageindex = 0;
        private int _pagecount = 0;
        private int _ressorce = 0;
        /// <summary>
        /// Kept as text, while SearchImageApiInfo holds its update_time as a long.
        /// </summary>
        private string _lastsynctime = "";

        [Description("pageindex")]
        public int PageIndex { get => _pageindex; set { _pageindex = value; } }
        [Description("pagecount")]
        public int PageCount { get => _pagecount; set { _pagecount = value; } }
        /// <summary>
        /// The field is spelled _ressorce; this attribute gives the key res_source.
        /// </summary>
        [Description("res_source")]
        public int ResSource { get => _ressorce; set { _ressorce = value; } }
        [Description("update_time")]
        public string LastSyncTime { get => _lastsynctime; set { _lastsynctime = value; } }
    }
}
