namespace LocalManagement.Models.V2.Api
{
    /// <summary>
    /// 云空间信息
    /// </summary>
    public class CloudSpaceApiInfo
    {
        /// <summary>
        /// 是否是VIP用户
        /// </summary>
        public int is_vip { get; set; }

        /// <summary>
        /// 用户默认空间大小
        /// </summary>
        public int user_space_size { get; set; }

        /// <summary>
        /// 用户VIP空间大小
        /// </summary>
        public int vip_space_size { get; set; }

        /// <summary>
        /// 返回当前用户总空间大小
        /// </summary>
        public int user_total_space_size { get; set; }

        /// <summary>
        /// 返回用户剩余空间大小
        /// </summary>
        public int user_surplus_space_size { get; set; }
    }
}
