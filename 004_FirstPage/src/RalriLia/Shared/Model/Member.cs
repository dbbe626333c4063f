namespace RalriLia.Shared.Model
{
    /// <summary>
    /// Field names keep the lower-case, underscored payload keys, so renaming one breaks by-name
    /// JSON mapping.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public int user_id { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string real_name { get; set; }
        /// <summary>
        /// 登录账号（手机号）
        /// </summary>
        public string user_tel { get; set; }
        /// <summary>
        /// 是否为超级管理员（小程序里才显示上传按钮）
        /// </summary>
        public int is_root_role { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public int role_id { get; set; }
        /// <summary>
        /// 用户状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public long add_time { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public string user_img { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string role_name { get; set; }
        /// <summary>
        /// 截词额度
        /// </summary>
        public string lb_quota { get; set; }
        /// <summary>
        /// 修稿额度
        /// </summary>
        public string xd_quota { get; set; }
        /// <summary>
        /// 激活状态
        /// </summary>
        public string active_status { get; set; }
        /// <summary>
        /// 成员类型 若为额度成员
        /// </summary>
        public int cap_type { get; set; }
        /// <summary>
        /// 额度剩余天数
        /// </summary>
        public int days_remaining { get; set; }
    }
}
