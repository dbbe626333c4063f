namespace SyviLix.ViewModels.Lottery
{
    /// <summary>
    /// 幸运字母数据
    /// </summary>
    public class Balance
    {
        /// <summary>
        /// 补充次数
        /// </summary>
        public int user_lb { get; set; }

        /// <summary>
        /// 赠送点
        /// </summary>
        public int zeng_dian { get; set; }

        /// <summary>
        /// This is a read-only sum of both counts, recomputed on every read.
        /// </summary>
        public int Total { get => this.user_lb+zeng_dian; }
    }
}
