/*
 * Holds one pulled wallpaper resource record as plain properties, each backed by a private field
 * whose getter returns it and whose setter stores the given value with no checks, conversion or
 * side effects; nothing links the properties, so any combination of values can be set in any
 * order.
 */
namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 拉取的壁纸数据
    /// </summary>
    public class PullResApiInfo
    {
        /// <summary>
        /// Until assigned, each int field reads 0 and each string field reads null, so an unset
        /// res_id is indistinguishable from an id of 0.
        /// </summary>
        private int _res_id;
        /// <summary>
        /// 资源主键ID
        /// </summary>
        public int res_id { get => _res_id; set {
                _res_id=value;
            } }
        private string _local_res_id;
        /// <summary>
        /// 资源ID
        /// </summary>
        public string local_res_id { get=>_local_res_id;set=> _local_res_id = value; }
        private int _ll_id;
        /// <summary>
        /// 上级id
        /// </summary>
        public int ll_id { get=>_ll_id;set=>_ll_id=value; }
        private string _res_name;
        /// <summary>
        /// 资源名称
        /// </summary>
        public string res_name { get=>_res_name;set {
                _res_name=value;
            }
        }
        /// <summary>
        /// An unset res_type reads 0, which is outside the listed codes; nothing here validates it
        /// or keeps it consistent with style_id or class_id.
        /// </summary>
        private int _res_type;
        /// <summary>
        /// 1:图片 2:视频 3:页面
        /// </summary>
        public int res_type { get =>_res_type;set {
                _res_type=value;
            }
        }
        private string _res_cover;
        /// <summary>
        /// 展示封面(视频作为封面)
        /// </summary>
        public string res_cover { get => _res_cover; set => _res_cover = value; }
        private int _style_id;
        /// <summary>
        /// 资源真正类型
        /// </summary>
        public int style_id {
            get => _style_id;
            set {
                _style_id=value;
            } 
        }

        /// <summary>
        /// class_id uses its own code set, separate from res_type, so the same item can carry, for
        /// example, res_type 2 and class_id 3 for a video; the class never compares the two.
        /// </summary>
        private int _class_id;
        /// <summary>
        ///  2:Web 3:Video 4:gif 6:图片
        /// </summary>
        public int class_id {
            get {
                return _class_id;
            } set {
                _class_id=value;
            }
        }
        private string _renderer_version_text;
        /// <summary>
        /// rendererVersionText
        /// </summary>
        public string renderer_version_text {
            get=> _renderer_version_text;
            set=>_renderer_version_text=value;
        }
        private string _remark;

        /// <summary>
        /// 简介
        /// </summary>
        public string remark
        {
            get => _remark; set {
                _remark=value;
            }
        }

        /// <summary>
        /// Kept as one unparsed string; any splitting into separate tags happens outside this
        /// class.
        /// </summary>
        private string _tagname_list;
        /// <summary>
        /// 标签id集合
        /// </summary>
        public string tagname_list { get => _tagname_list; set { _tagname_list=value; } }
        private int _star_level;
        /// <summary>
        /// 壁纸售价
        /// </summary>
        public int star_level { 
            get=>_star_level;
            set {
                _star_level=value;
            } 
        
        }

        /// <summary>
        /// Only 1 is described as pinned; other values such as 0 or 2 are stored without being
        /// checked.
        /// </summary>
        private int _is_top;
        /// <summary>
        /// 壁纸是否置顶 1置顶
        /// </summary>
        public int is_top { 
            get=>_is_top;
            set {
                _is_top=value;
            } 
        }
        /// <summary>
        /// Like is_top, this flag only stores the number, so setting 1 marks the record without
        /// removing it.
        /// </summary>
        private int _is_delete;
        /// <summary>
        /// 是否删除 1为删除
        /// </summary>
        public int is_delete { 
            get => _is_delete;
            set {
                _is_delete=value;
            } 
        }


        /// <summary>
        /// Stored as a raw long; the unit and epoch are not defined here.
        /// </summary>
        private long _local_add_time;
        /// <summary>
        /// 本地添加时间
        /// </summary>
        public long local_add_time {
            get =>_local_add_time;
            set {
                _local_add_time=value;
            }
        }
        /// <summary>
        /// Holds JSON text as-is, so malformed JSON is accepted.
        /// </summary>
        private string _local_db_data;
        /// <summary>
        /// 本地json数据
        /// </summary>
        public string local_db_data { get { return _local_db_data; } set { _local_db_data=value; } }
        /// <summary>
        /// A raw long, like local_add_time, with no unit fixed by this class.
        /// </summary>
        private long _sync_time;

        /// <summary>
        /// 同步时间
        /// </summary>
        public long sync_time { get => _sync_time; set { _sync_time=value; } }
    }
}
