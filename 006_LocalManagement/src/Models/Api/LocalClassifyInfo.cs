/*
 * Plain data holder for one local category record, with snake_case property names, a parent id, a
 * sort value, a resource count and a default-category flag; each property only stores and returns
 * its value.
 */
namespace LocalManagement.Models.Api
{
    public class LocalClassifyInfo
    {
        private int _class_id;
        public int class_id
        {
            get=>_class_id;
            set
            {
                _class_id = value;
            }
        }

        /// <summary>
        /// Kept as a plain int; nothing here checks that it matches an existing class_id.
        /// </summary>
        private int _class_pid;
        public int class_pid
        {
            get => _class_pid;
            set
            {
                _class_pid = value;
            }
        }

        private string _class_name;
        public string class_name
        {
            get => _class_name;
            set
            {
                _class_name = value;
            }
        }

        private int _type_id;
        public int type_id
        {
            get => _type_id;
            set
            {
                _type_id = value;
            }
        }

        private int _sort;
        public int sort
        {
            get => _sort;
            set
            {
                _sort = value;
            }
        }

        /// <summary>
        /// Stored as given and not computed from any collection in this class.
        /// </summary>
        private int _res_num;
        public int res_num
        {
            get => _res_num;
            set
            {
                _res_num = value;
            }
        }

        /// <summary>
        /// 是否默认分类
        /// </summary>
        public bool is_default { get; set; }
    }
}
