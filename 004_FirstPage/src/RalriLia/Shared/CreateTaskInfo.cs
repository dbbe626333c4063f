/*
 * Holds settable lists of alias and numeric task ids plus OSS path, bucket and domain strings.
 */
using System.Collections.Generic;

namespace RalriLia.Shared
{
    public class CreateTaskInfo
    {
        public List<string> AliasTaskIdList { get; set; }

        public List<long> TaskIdList { get; set; }

        public string OssPath { get; set; }

        public string OssBucket { get; set; }

        public string OssDomain { get; set; }
    }
}
