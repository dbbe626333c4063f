/*
 * Holds one page of comments with paging numbers, a show flag and counts.
 */
using System.Collections.Generic;

namespace FirstPage.Model
{
    public class CommentResult
    {
        public int page { get; set; }

        public int pageSize { get; set; }

        public int total { get; set; }

        public bool is_show { get; set; }

        public int comment_total { get; set; }

        /// <summary>
        /// Entries for this page; null until assigned.
        /// </summary>
        public List<CommentInfo> list { get; set; }
    }
}
