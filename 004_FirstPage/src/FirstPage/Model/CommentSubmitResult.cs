namespace FirstPage.Model
{
    /// <summary>
    /// 提交评论返回对象
    /// </summary>
    public class CommentSubmitResult
    {
        /// <summary>
        /// 评论id
        /// </summary>
        public int com_id { get; set; }
    }
}
