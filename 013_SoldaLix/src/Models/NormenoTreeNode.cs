using SoldaLix.Enums;

namespace SoldaLix.Models
{
    /// <summary>
    /// Describes one category-tree node. Links go through ParentId matching another node's Id. Both
    /// are ints defaulting to zero, and nothing here checks uniqueness or cycles.
    /// </summary>
    public class NormenoTreeNode
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ParentId
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 结果文件路径
        /// </summary>
        public string ResultFilePath { get; set; }
    }
}
