/*
 * Holds one image collection as a plain data object: its ids, name, class and style ids, tags,
 * extra text, an update time and the collection's ImageInfo entries. Each property reads and
 * writes its backing field directly with no checks, and the empty constructor leaves every field
 * at its default.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 图片集合的信息类
    /// </summary>
    public class CollectionInfo
    {
        /// <summary>
        /// Backing fields for the properties below, which pass values straight through, so negative
        /// ids or null strings are stored as given.
        /// </summary>
        private int _coll_id;
        private string _coll_name;
        private int _class_id;
        private int _style_id;
        private string _tags;
        private string _extra;
        /// <summary>
        /// Held as a long, and the code here fixes no unit or epoch for it.
        /// </summary>
        private long _update_time;
        private string _res_img_324;
        /// <summary>
        /// Stays null until assigned because the constructor sets nothing, so readers of list must
        /// handle null as well as an empty list.
        /// </summary>
        private List<ImageInfo> _list;

        /// <summary>
        /// 数据库自增主键ID
        /// </summary>
        public int coll_id { get => _coll_id; set => _coll_id = value; }
        /// <summary>
        /// 集合名称
        /// </summary>
        public string coll_name { get => _coll_name; set => _coll_name = value; }
        /// <summary>
        /// 分类标签
        /// </summary>
        public int class_id { get => _class_id; set => _class_id = value; }
        /// <summary>
        /// 风格标签
        /// </summary>
        public int style_id { get => _style_id; set => _style_id = value; }
        /// <summary>
        /// 集合标签
        /// </summary>
        public string tags { get => _tags; set => _tags = value; }
        /// <summary>
        /// 其他信息字段
        /// </summary>
        public string extra { get => _extra; set => _extra = value; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public long update_time { get => _update_time; set => _update_time = value; }
        /// <summary>
        /// 图片列表
        /// </summary>
        public List<ImageInfo> list { get => _list; set => _list = value; }
        /// <summary>
        /// 响应324的obj对象字段
        /// </summary>
        public string res_img_324 { get => _res_img_324; set => _res_img_324 = value; }
        /// <summary>
        /// 构造方法
        /// </summary>
        public CollectionInfo()
        {

        }
    }
}
