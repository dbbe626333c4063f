namespace PelneZa.Models.Setting
{
    /// <summary>
    /// 导入状态
    /// </summary>
    public enum ImportStatus
    {
        /// <summary>
        /// 等待导入
        /// </summary>
        Wait = 0,

        /// <summary>
        /// 导入中
        /// </summary>
        Importing = 1,

        /// <summary>
        /// 导入完成
        /// </summary>
        Finished = 2,

        /// <summary>
        /// 就绪（没有导入在进行）
        /// </summary>
        Ready = 3
    }
}
