using PelneZa.Enums;
using System;

namespace SyviLix.Models
{
    /// <summary>
    /// 一条文章评论的回复
    /// </summary>
    public class ArticleReply
    {
        public CommentUserType CommentUserType { get; set; }

        public string UserName { get; set; }

        public string HeadImg { get; set; }

        public DateTime LogDate { get; set; }
    }
}
