namespace PelneZa.Models.Setting
{
    /// <summary>
    /// Field names match the lowercase underscore keys of the serialized data, so renaming one
    /// stops it from being filled.
    /// </summary>
    public class NasInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        public int nas_id { get; set; }
        /// <summary>
        /// 是否为主nas
        /// </summary>
        public int is_master { get; set; }
        /// <summary>
        /// 终端名称
        /// </summary>
        public string studio_name { get; set; }
        /// <summary>
        /// Nas地址
        /// </summary>
        public string nas_address { get; set; }
        /// <summary>
        /// Nas账户
        /// </summary>
        public string nas_account { get; set; }
        /// <summary>
        /// Nas密码
        /// </summary>
        public string nas_password { get; set; }
        /// <summary>
        /// Nas对应的mysql地址
        /// </summary>
        public string mysql_address { get; set; }
        /// <summary>
        /// 对应的mysql账户
        /// </summary>
        public string mysql_account { get; set; }
        /// <summary>
        /// 对应的mysql密码
        /// </summary>
        public string mysql_password { get; set; }
        /// <summary>
        /// 对应的mysql端口号
        /// </summary>
        public int mysql_port { get; set; }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public int db_type { get; set; }
        /// <summary>
        /// mysql使用状态
        /// </summary>
        public int enable_mysql { get; set; }
    }
}
