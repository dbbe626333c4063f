/*
 * Carries the changeable counters and flags of a detail view. The three flags and like_count
 * assign through the base class's Set. comment_count, ll_id_alias and tagname_list write their
 * fields directly, so they bypass whatever Set does.
 */
using PelneZa;

namespace FirstPage.Model
{
    /// <summary>
    /// 详情的动态信息（评论数）
    /// </summary>
    public class DetailDynamicInfo:NotifyBase
    {
        /// <summary>
        /// is_like starts false explicitly; the other flags get the same default from the language.
        /// </summary>
        private bool _is_like = false;
        public bool is_like
        {
            get { return _is_like; }
            set { Set(ref _is_like, value); }
        }
        private bool _is_fav;

        public bool is_fav
        {
            get { return _is_fav; }
            set { Set(ref _is_fav, value); }
        }
        private bool _is_fans;

        public bool is_fans
        {
            get { return _is_fans; }
            set { Set(ref _is_fans, value); }
        }

        private int _like_count;
        public int like_count
        {
            get { return _like_count; }
            set { Set(ref _like_count, value); }
        }

        /// <summary>
        /// Starts at 0, so an object that never receives a value reports no comments.
        /// </summary>
        private int _comment_count = 0;
        /// <summary>
        /// 评论数量
        /// </summary>
        public int comment_count { get => _comment_count; set => _comment_count = value; }

        private string _ll_id_alias;
        public string ll_id_alias
        {
            get { return _ll_id_alias; }
            set { _ll_id_alias = value; }
        }

        private string _tagname_list;
        public string tagname_list
        {
            get { return _tagname_list; }
            set { _tagname_list = value; }
        }
    }
}
