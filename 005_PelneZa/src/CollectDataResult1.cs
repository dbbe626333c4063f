/*
 * Same wrapper shape, but Datas is read from the "fav_info" JSON array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelneZa
{
    public class CollectDataResult1<T>
    {
        [JsonProperty("fav_info")]
        public List<T> Datas { get; set; }
    }
}
