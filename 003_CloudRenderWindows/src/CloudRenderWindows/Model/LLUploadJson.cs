/*
 * Plain data classes that describe an upload: LLUploadJson groups a list of sub-task items, an
 * asset file list, a JsonTaskInfo holding a source string and an AppInfo holding a node cost.
 * Every property is a direct get/set over a private field with no checks. The parameterless
 * constructors leave every reference null, so callers must assign SubTask, AssetFileList, Task and
 * AppInfo before reading through them.
 */
using System.Collections.Generic;

namespace CloudRenderWindows.Model
{
    public class JsonTaskInfo
    {
        private string _source;
        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;
            }
        }
        public JsonTaskInfo()
        {
        }
    }

    public class AppInfo
    {

        /// <summary>
        /// Stays 0 until set, and no range check is made, so a negative value is stored as given.
        /// </summary>
        private int _costNode;
        public int CostNode
        {
            get { return _costNode; }
            set
            {
                _costNode = value;
            }
        }

        public AppInfo()
        {
        }
    }

    public class LLUploadJson
    {
        /// <summary>
        /// The setter keeps the caller's list reference rather than a copy, so later edits to that
        /// list show through SubTask.
        /// </summary>
        private List<SubTaskItem> _subTask;
        public List<SubTaskItem> SubTask
        {
            get { return _subTask; }
            set
            {
                _subTask = value;
            }
        }

        private AssetFileList _assetFileList;
        public AssetFileList AssetFileList
        {
            get { return _assetFileList; }
            set
            {
                _assetFileList = value;
            }
        }

        private JsonTaskInfo _task;
        public JsonTaskInfo Task
        {
            get { return _task; }
            set
            {
                _task = value;
            }
        }

        private AppInfo _appInfo;
        public AppInfo AppInfo
        {
            get { return _appInfo; }
            set
            {
                _appInfo = value;
            }
        }

        public LLUploadJson()
        {
        }
    }
}
