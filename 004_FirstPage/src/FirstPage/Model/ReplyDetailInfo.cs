using System.Collections.Generic;

namespace FirstPage.Model
{
    /// <summary>
    /// 评论的评论详情
    /// </summary>
    public class ReplyDetailInfo
    {
        /// <summary>
        /// 详情->第几页
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// 详情->每页请求数量
        /// </summary>
        public int pageSize { get; set; }

        /// <summary>
        /// 详情->总记录数（下一页，下下页，依次都是这个值）
        /// </summary>
        public int total { get; set; }

        /// <summary>
        ///  详情->列表
        /// </summary>
        public List<CommentInfo> list { get; set; }
    }

    /// <summary>
    /// 评论的评论详情中用户详情
    /// </summary>
    public class CommentUser
    {
        /// <summary>
        /// 详情->用户编号
        /// </summary>
        public int user_id { get; set; }

        /// <summary>
        /// 详情->用户名称
        /// </summary>
        public string user_name { get; set; }

        /// <summary>
        /// 详情->用户头像
        /// </summary>
        public string user_img { get; set; }
    }
}
