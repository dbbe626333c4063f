/*
 * Holds a task identifier, its error count and an add time, with no logic or validation.
 */
using System;

namespace LocalManagement.Utils
{
    public class UTaskDetailInfo
    {
   

        public string TaskId
        {
            get; set;
        }

        public int ErrorCount
        {
            get; set;
        }

        public DateTime AddTime
        {
            get; set;
        }

    }
}
