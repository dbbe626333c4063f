namespace SyviLix.Models
{
    /// <summary>
    /// 回复文章评论的请求内容
    /// </summary>
    public class ArticleActivityContent
    {
        public string AuaiCommentContent { get; set; }

        public int AuaiCommentId { get; set; }

        public int AuaiCommentCommunion { get; set; }

        public int AuaiCommentType { get; set; }
    }
}
