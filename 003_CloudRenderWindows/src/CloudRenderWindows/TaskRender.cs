using Newtonsoft.Json;
using System.Collections.Generic;

namespace CloudRenderWindows
{
    /// <summary>
    /// 查询任务详情返回内容
    /// </summary>
    public class TaskRender
    {
        #region 属性
        /// <summary>
        /// 任务宽度
        /// </summary>
        public double width { get; set; }

        /// <summary>
        /// 任务高度
        /// </summary>
        public double height { get; set; }

        /// <summary>
        /// 渲染状态
        /// </summary>
        public int is_render { get; set; }

        /// <summary>
        /// 图片列表，若为空列表表示无帧
        /// </summary>
        public List<ChildTaskInfo> imgs { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it binds only to the JSON key that matches its name, task_id.
        /// </summary>
        public long task_id { get; set; }
        #endregion
    }
}
