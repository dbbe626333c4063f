/*
 * Groups an Oss path, bucket and domain with a list of long task numbers.
 */
using System.Collections.Generic;

namespace RalriLia.Shared.Model
{
    public class Render3xCreateTaskDto
    {
        public string OssPath { get; set; }

        public string OssBucket { get; set; }

        public string OssDomain { get; set; }

        public List<long> TaskNumbers { get; set; }
    }
}
