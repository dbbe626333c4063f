/*
 * Deserializes a JSON response whose item array sits under "list" into typed Datas.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelneZa
{
    public class CollectDataResult<T>
    {
        [JsonProperty("list")]
        public List<T> Datas { get; set; }
    }
}
