/*
 * Holds what a sync call returns: storage settings, a collection ID with a delete flag, and a list
 * of images. Unlike the thumbnail list in ImageOnlineInfo, both oss_token_info and list start as
 * null, so readers must check them before use.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 灵感图基本信息返回类型
    /// </summary>
    public class SyncResult
    {
        //存储配置信息
        private OssInfo _oss_token_info = null;
        public OssInfo oss_token_info
        {
            get => _oss_token_info;
            set => _oss_token_info = value;
        }
        /// <summary>
        /// 删除时的集合ID
        /// </summary>
        private int _coll_id = 0;
        /// <summary>
        /// Defaults to 0, so an ID that was never set reads as 0.
        /// </summary>
        public int coll_id
        {
            get => _coll_id;
            set
            {
                _coll_id = value;
            }
        }
        /// <summary>
        /// 是否删除的标记：0表示不是，1表示真删除了
        /// </summary>
        private int _is_delete = 0;
        public int is_delete
        {
            get => _is_delete;
            set => _is_delete = value;
        }
        /// <summary>
        /// 返回为灵感图片
        /// </summary>
        private List<ImageOnlineInfo> _list = null;
        public List<ImageOnlineInfo> list
        {
            get => _list;
            set  => _list = value;
        }
    }
}
