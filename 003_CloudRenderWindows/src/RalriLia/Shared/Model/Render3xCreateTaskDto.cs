using System.Collections.Generic;

namespace RalriLia.Shared.Model
{
    /// <summary>
    /// create_task.jsx用mongodb生成新的id集合
    /// </summary>
    public class Render3xCreateTaskDto
    {
        /// <summary>
        /// 完整的oss路径
        /// </summary>
        public string OssPath { get; set; }

        /// <summary>
        /// 桶名称
        /// </summary>
        public string OssBucket { get; set; }

        /// <summary>
        /// 域名
        /// </summary>
        public string OssDomain { get; set; }
        /// <summary>
        /// 任务编码列表
        /// </summary>
        public List<long> TaskNumbers { get; set; }
    }
}
