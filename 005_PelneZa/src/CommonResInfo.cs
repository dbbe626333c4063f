namespace PelneZa
{
    #region 支持类
    /// <summary>
    /// 库中资源文件的基础信息
    /// </summary>
    public class CommonResInfo
    {
        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// 资料名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 资源路径
        /// </summary>
        public string ResPath { get; set; }

        /// <summary>
        /// 优化后的资源类型ID
        /// </summary>
        public int TypeId { get; set; }

        public int ll_id { get; set; }

        /// <summary>
        /// 操作类型（OperateType）
        /// </summary>
        public int OperateType { get; set; }

        /// <summary>
        /// 网络地址/文件名
        /// </summary>
        public string NetUrl { get; set; }

        /// <summary>
        /// 封面的本地缓存路径
        /// </summary>
        public string CoverImageLocalPath { get; set; }

        public int package_id { get; set; }

        public int source { get; set; }

        public int source_second { get; set; }

        #region 输出组合

        /// <summary>
        /// 资源保存到NAS服务器上的路径
        /// </summary>
        public string ResNasPath => "/SaveTest/" + ResPath;

        /// <summary>
        /// 资源保存到NAS服务器上的路径
        /// </summary>
        public string ResNasLocalCachePath => "Z:" + ResNasPath;
        #endregion


        /// <summary>
        /// 图片对应Url
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 流流编码 系统内的资源唯一标识
        /// </summary>
        public int ResourceId { get; set; }
        /// <summary>
        /// Alias for the resource identifier, stored as text alongside the numeric ResourceId.
        /// </summary>
        public string LLIDAlias { get; set; }

        /// <summary>
        /// 类别编码 分类查找对比用的编码
        /// </summary>
        public int ClassId { get; set; }

        /// <summary>
        /// 状态 是否为明细，是否为小类果子，还有其他方面的处理
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 多个文件对应路径（目前仅用于相关资源）
        /// </summary>
        public System.Collections.Generic.List<string> MutilFilePaths { get; set; }

        /// <summary>
        /// 相关资源对应路径（一对多）
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> RelatedPaths { get; set; }

        /// <summary>
        /// Derives the data type purely from ClassId, so changing ClassId changes the result; no
        /// other field is consulted.
        /// </summary>
        public DataType GetDataType()
        {
            // Only these four exact class codes map to a material-library type; any other value,
            // including zero, yields DataType.None.
            return ClassId switch
            {
                121008000 => DataType.MaterialLib_Object,
                121006000 => DataType.MaterialLib_Related,
                121004000 => DataType.MaterialLib_Space,
                121005006 => DataType.MaterialLib_Ccg,
                _ => DataType.None,
            };
        }

        /// <summary>
        /// Leaves MutilFilePaths and RelatedPaths null; callers must assign them before use.
        /// </summary>
        public CommonResInfo()
        {
        }
    }
    #endregion

}
