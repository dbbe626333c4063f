namespace PelneZa.Models.Api
{
    /// <summary>
    /// 动态的一条评论
    /// </summary>
    public class CommentData
    {
        public int ID { get; set; }

        public string Content { get; set; }
    }
}
