using System.Collections.Generic;

namespace LocalManagement.Models.Api
{
    /// <summary>
    /// 素材批量编辑_提交字段: the ids of the resources edited together, each list sent comma-joined.
    /// </summary>
    public class ResBatchEditApiInfo
    {
        public List<int> resId { get; set; } = new List<int>();

        public List<int> specId { get; set; } = new List<int>();

        public string ClassIdParam { get; set; } = "";

        public string TypeIdParam { get; set; } = "";

        public string StyleIdParam { get; set; } = "";

        public string PublicParam { get; set; } = "";

        public string PayParam { get; set; } = "";

        public string ResIdParam => string.Join(",", resId);

        public string SpecIdParam => string.Join(",", specId);
    }
}
