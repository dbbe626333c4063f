/*
 * A message record whose snake_case property names match the JSON keys, so Json.NET binds them by
 * name without attributes: sender and recipient ids, a DynamicType kind, content, payload, read
 * and process flags and add_time.
 */
using Newtonsoft.Json;

namespace PelneZa.Models.Api
{
    public class DynamicData
    {
        public int msg_id { get; set; }

        public int from_id { get; set; }

        public string from_name { get; set; }

        public int from_type { get; set; }


        public int to_id { get; set; }

        public DynamicType type { get; set; }


        public string content { get; set; }

        public string payload { get; set; }


        public int is_read { get; set; }

        public int is_process { get; set; }

        public int add_time { get; set; }

        public string from_home_url { get; set; }
    }
}
