/*
 * Holds the data of a render task creation: two task ID lists and three OSS location strings, each
 * a plain get/set property over a private field with no checks.
 */
using System.Collections.Generic;

namespace RalriLia.Shared
{
    public class CreateTaskInfo
    {
        /// <summary>
        /// Assigns nothing, so every property reads null until set, and callers must null-check the
        /// lists before use.
        /// </summary>
        public CreateTaskInfo()
        {

        }

        List<string> _aliasTaskIdList;
        /// <summary>
        /// 子任务ID,数据类型String，前端使用，创建期间存储子任务的模糊ID，如果创建成功，该参数返回为空。 默认为null
        /// </summary>
        public List<string> AliasTaskIdList { set { _aliasTaskIdList = value; } get { return _aliasTaskIdList; } }

        /// <summary>
        /// Typed as long, unlike the string entries of AliasTaskIdList, so IDs move between the two
        /// lists only with conversion.
        /// </summary>
        List<long> _taskIdList;
        /// <summary>
        /// 任务ID列表，数据类型Array，返回生成的子任务列表的VUE前段。 默认为null
        /// </summary>
        public List<long> TaskIdList { set { _taskIdList = value; } get { return _taskIdList; } }

        string _ossPath;
        /// <summary>
        /// oss存储路径,数据类型String。 默认为null
        /// </summary>
        public string OssPath { set { _ossPath = value; } get { return _ossPath; } }

        string _ossBucket;
        /// <summary>
        /// OSS服务器名称字符串 默认为null
        /// </summary>
        public string OssBucket { set { _ossBucket = value; } get { return _ossBucket; } }

        string _ossDomain;
        /// <summary>
        /// OSS节点地区,数据类型String。 默认为null
        /// </summary>
        public string OssDomain { set { _ossDomain = value; } get { return _ossDomain; } }
    }

}
