/*
 * Holds one page of Render1Info items together with its paging counters: page count, page number,
 * total and size.
 */
using System.Collections.Generic;

namespace CloudRenderWindows
{
    public class Render1Result
    {
        public int pageCount { get; set; }
        public int pageNum { get; set; }
        public int total { get; set; }
        public int size { get; set; }
        public List<Render1Info> items { get; set; }
    }
}
