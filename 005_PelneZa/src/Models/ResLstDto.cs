using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelneZa.Models
{
    /// <summary>
    /// One page of results as sent by the server; Page, PageSize and Total are read from the named
    /// JSON keys, while list is matched by its property name.
    /// </summary>
    public class ResLstDto
    {
        /// <summary>
        /// 页码
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }
        /// <summary>
        /// 请求数
        /// </summary>
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
        /// <summary>
        /// 数据总量
        /// </summary>
        [JsonProperty("total")]
        public int Total { get; set; }
        /// <summary>
        /// 数据源
        /// </summary>
        public List<ResDto> list { get; set; }

        /// <summary>
        /// 同 <see cref="list"/>
        /// </summary>
        [JsonIgnore]
        public List<ResDto> Lst { get => list; set => list = value; }
    }
}
