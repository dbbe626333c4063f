using PelneZa.Enums;

namespace SyviLix.Models
{
    /// <summary>
    /// 回复反馈评论的请求内容
    /// </summary>
    public class FeedBackActivityContent
    {
        public int FeedbackId { get; set; }

        public string Content { get; set; }

        public int ToUser { get; set; }

        public CommentUserType CommentsUserType { get; set; }
    }
}
