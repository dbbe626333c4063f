namespace RalriLia.Shared.Model
{
    /// <summary>
    /// Snake_case property names mirror the JSON keys, so renaming them breaks deserialization.
    /// </summary>
    public class Member
    {
        //
        // 摘要:
        //     用户 uid/登陆账号
        public int user_id { get; set; }
        //
        // 摘要:
        //     姓名
        public string real_name { get; set; }
        //
        // 摘要:
        //     手机号码
        public string user_tel { get; set; }
        //
        // 摘要:
        //     是否允许切换角色
        public int is_root_role { get; set; }
        //
        // 摘要:
        //     角色ID
        public int role_id { get; set; }
        //
        // 摘要:
        //     状态
        public int status { get; set; }
        //
        // 摘要:
        //     添加时间
        public long add_time { get; set; }
        //
        // 摘要:
        //     用户头像
        public string user_img { get; set; }
        //
        // 摘要:
        //     角色名称
        public string role_name { get; set; }
        //
        // 摘要:
        //     普通渲染配额
        public string lb_quota { get; set; }
        //
        // 摘要:
        //     高级渲染配额
        public string xd_quota { get; set; }
        //
        // 摘要:
        //     是否开通渲染
        public string active_status { get; set; }
        //
        // 摘要:
        //     会员类型 0=试用用户，1=付费用户
        public int cap_type { get; set; }
        //
        // 摘要:
        //     剩余渲染时间
        public int days_remaining { get; set; }
    }
}
