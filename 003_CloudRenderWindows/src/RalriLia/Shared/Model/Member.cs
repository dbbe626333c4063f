namespace RalriLia.Shared.Model
{
    /// <summary>
    /// One team member as sent by the server; the field names follow the JSON keys, so renaming
    /// them breaks deserialization.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int user_id { get; set; }

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string real_name { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string user_tel { get; set; }

        /// <summary>
        /// 是否是根用户 0：否 1：是
        /// </summary>
        public int is_root_role { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public int role_id { get; set; }

        /// <summary>
        /// 用户状态 0：冻结 1：正常
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 添加时间
        /// </summary>
        public long add_time { get; set; }

        /// <summary>
        /// 用户头像
        /// </summary>
        public string user_img { get; set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string role_name { get; set; }

        /// <summary>
        /// 龙魂额度
        /// </summary>
        public string lb_quota { get; set; }

        /// <summary>
        /// 小灯额度
        /// </summary>
        public string xd_quota { get; set; }

        /// <summary>
        /// 激活状态
        /// </summary>
        public string active_status { get; set; }
        /// <summary>
        /// 收费类型
        /// </summary>
        public int cap_type { get; set; }
        /// <summary>
        /// 剩余天数
        /// </summary>
        public int days_remaining { get; set; }
    }
}
