/*
 * Holds one render task's summary as Newtonsoft reads it from server JSON. Most properties are
 * renamed to the server's keys through JsonProperty, and the rest are matched by their own names.
 * Per-node detail arrives as NodeTaskInfo items in NodeTaskLst, while TaskNodes is a separate
 * collection of the same type. The setters of SceneName, RenderCamera, TaskImgUrlBitmap, both
 * collections, TaskFee and Status go through the inherited Set with their property names; every
 * other setter just stores the value, and submit_id is derived from TaskId on each read.
 */
using PelneZa;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace CloudRenderWindows.Model
{
    public class Task3xInfo : NotifyBase
    {
        private System.Nullable<System.DateTime> _CreateTime;

        /// <summary>
        /// This property has no attribute, so it is filled from the key CreateTime. Like StartTime
        /// and EndTime, it stays null when the key is missing or null.
        /// </summary>
        public System.Nullable<System.DateTime> CreateTime
        {
            get
            {
                return this._CreateTime;
            }
            set
            {
                this._CreateTime = value;
            }
        }
        
        private System.Nullable<System.DateTime> _StartTime;

        /// <summary>
        /// Filled from the key RenderStartTime. Because start and end remain null until the JSON
        /// carries values, duration math must check HasValue on both.
        /// </summary>
        [JsonProperty("RenderStartTime")]
        public System.Nullable<System.DateTime> StartTime
        {
            get
            {
                return this._StartTime;
            }
            set
            {
                this._StartTime = value;
            }
        }
        
        private System.Nullable<System.DateTime> _EndTime;

        [JsonProperty("RenderEndTime")]
        public System.Nullable<System.DateTime> EndTime
        {
            get
            {
                return this._EndTime;
            }
            set
            {
                this._EndTime = value;
            }
        }

        private int _machineCount;
        
        /// <summary>
        /// Newtonsoft matches the key MachineCount exactly to NodeCount's attribute before it tries
        /// case-insensitive names. That key therefore fills NodeCount, and this property stays 0
        /// unless a key spelled machineCount arrives or code sets it.
        /// </summary>
        public int machineCount
        {
            get
            {
                return this._machineCount;
            }
            set
            {
                this._machineCount = value;
            }
        }
        
        /// <summary>
        /// Holds a decoded WPF image rather than a path, and its setter passes each replacement to
        /// Set under the name TaskImgUrlBitmap.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _TaskImgUrlBitmap;
        
        public System.Windows.Media.Imaging.BitmapImage TaskImgUrlBitmap
        {
            get
            {
                return this._TaskImgUrlBitmap;
            }
            set
            {
                this.Set<System.Windows.Media.Imaging.BitmapImage>(ref this._TaskImgUrlBitmap, value, "TaskImgUrlBitmap");
            }
        }
        
        private long _TaskId;

        /// <summary>
        /// The server sends the task number under the key TaskNumber, and it is kept here as a
        /// long. NodeTaskInfo keeps TaskNumber as a string, so comparing the two needs a
        /// conversion, e.g. 1024 against "1024".
        /// </summary>
        [JsonProperty("TaskNumber")]
        public long TaskId
        {
            get
            {
                return this._TaskId;
            }
            set
            {
                this._TaskId = value;
            }
        }
        
        /// <summary>
        /// Being public, this field is also mapped by Newtonsoft under the key _SceneName, and
        /// writing to it directly skips Set.
        /// </summary>
        public string _SceneName;
        
        /// <summary>
        /// The attribute text ScencName must match the server key letter for letter; changing it
        /// would leave SceneName unfilled.
        /// </summary>
        [JsonProperty("ScencName")]
        public string SceneName
        {
            get
            {
                return this._SceneName;
            }
            set
            {
                this.Set<string>(ref this._SceneName, value, "SceneName");
            }
        }
        
        public string _RenderCamera;
        
        /// <summary>
        /// As with ScencName, the key RenderCamreaName must match the server exactly for
        /// RenderCamera to be filled.
        /// </summary>
        [JsonProperty("RenderCamreaName")]
        public string RenderCamera
        {
            get
            {
                return this._RenderCamera;
            }
            set
            {
                this.Set<string>(ref this._RenderCamera, value, "RenderCamera");
            }
        }

        private string _SmallPic;

        /// <summary>
        /// Filled from the key FinalPicFilePath, so this property holds whatever path the server
        /// gives under that key.
        /// </summary>
        [JsonProperty("FinalPicFilePath")]
        public string SmallPic
        {
            get
            {
                return this._SmallPic;
            }
            set
            {
                this._SmallPic = value;
            }
        }

        private int _WaitingCount;

        /// <summary>
        /// Filled from the key ListIndex; it stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("ListIndex")]
        public int WaitingCount
        {
            get
            {
                return this._WaitingCount;
            }
            set
            {
                this._WaitingCount = value;
            }
        }

        private int _NodeCount;

        [JsonProperty("MachineCount")]
        public int NodeCount
        {
            get
            {
                return this._NodeCount;
            }
            set
            {
                this._NodeCount = value;
            }
        }

        private int _OneNodeThreadCount;

        /// <summary>
        /// Filled from the key ThreadNumber; it stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("ThreadNumber")]
        public int OneNodeThreadCount
        {
            get
            {
                return this._OneNodeThreadCount;
            }
            set
            {
                this._OneNodeThreadCount = value;
            }
        }
        
        private System.Nullable<int> _OverTime;

        /// <summary>
        /// Nullable, so a missing or null TimeOutHours key leaves this property null rather than 0.
        /// </summary>
        [JsonProperty("TimeOutHours")]
        public System.Nullable<int> OverTime
        {
            get
            {
                return this._OverTime;
            }
            set
            {
                this._OverTime = value;
            }
        }
        
        private string _OssDomain;
        /// <summary>
        /// The key OssSuffix fills OssDomain, while OssBucket below has no attribute and comes from
        /// the key OssBucket.
        /// </summary>
        [JsonProperty("OssSuffix")]
        public string OssDomain
        {
            get
            {
                return this._OssDomain;
            }
            set
            {
                this._OssDomain = value;
            }
        }
        
        private string _OssBucket;
        
        public string OssBucket
        {
            get
            {
                return this._OssBucket;
            }
            set
            {
                this._OssBucket = value;
            }
        }

        private string _ClientOutPutFilePath;

        /// <summary>
        /// Filled from the key MaxStorageFolder; the server-side path below comes from
        /// FinalDownloadFolder.
        /// </summary>
        [JsonProperty("MaxStorageFolder")]
        public string ClientOutPutFilePath
        {
            get
            {
                return this._ClientOutPutFilePath;
            }
            set
            {
                this._ClientOutPutFilePath = value;
            }
        }
        
        private string _ServerOutPutFilePath;

        [JsonProperty("FinalDownloadFolder")]
        public string ServerOutPutFilePath
        {
            get
            {
                return this._ServerOutPutFilePath;
            }
            set
            {
                this._ServerOutPutFilePath = value;
            }
        }
        
        private int _UserId;
        
        public int UserId
        {
            get
            {
                return this._UserId;
            }
            set
            {
                this._UserId = value;
            }
        }

        private int _DownTimes;

        /// <summary>
        /// Filled from the key DownLoadTimes; it stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("DownLoadTimes")]
        public int DownTimes
        {
            get
            {
                return this._DownTimes;
            }
            set
            {
                this._DownTimes = value;
            }
        }

        private int _AliUcOssState;

        public int AliUcOssState
        {
            get
            {
                return this._AliUcOssState;
            }
            set
            {
                this._AliUcOssState = value;
            }
        }
        
        /// <summary>
        /// Newtonsoft maps this public field as well, under the key _NodeTaskLst. Assigning it
        /// directly skips Set.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo> _NodeTaskLst;

        /// <summary>
        /// Filled from the key RenderTasks. While the field is null, Newtonsoft builds a new
        /// collection and assigns it through this setter. Later Add or Remove calls raise the
        /// collection's own CollectionChanged, not Set.
        /// </summary>
        [JsonProperty("RenderTasks")]
        public System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo> NodeTaskLst
        {
            get
            {
                return this._NodeTaskLst;
            }
            set
            {
                this.Set<System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo>>(ref this._NodeTaskLst, value, "NodeTaskLst");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo> _TaskNodes;
        
        /// <summary>
        /// This property has no attribute, so it is filled only by a key named TaskNodes or by
        /// code, independently of NodeTaskLst.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo> TaskNodes
        {
            get
            {
                return this._TaskNodes;
            }
            set
            {
                this.Set<System.Collections.ObjectModel.ObservableCollection<NodeTaskInfo>>(ref this._TaskNodes, value, "TaskNodes");
            }
        }

        private string _CostDetails;
        
        public string CostDetails
        {
            get
            {
                return this._CostDetails;
            }
            set
            {
                this._CostDetails = value;
            }
        }
        
        /// <summary>
        /// Newtonsoft maps this public field under the key _TaskFee, and assigning it directly
        /// skips Set.
        /// </summary>
        public int _TaskFee;
        
        public int TaskFee
        {
            get
            {
                return this._TaskFee;
            }
            set
            {
                this.Set<int>(ref this._TaskFee, value, "TaskFee");
            }
        }

        private System.Nullable<int> _FinalPicHeight;
        
        public System.Nullable<int> FinalPicHeight
        {
            get
            {
                return this._FinalPicHeight;
            }
            set
            {
                this._FinalPicHeight = value;
            }
        }
        
        private System.Nullable<int> _FinalPicWidth;
        
        public System.Nullable<int> FinalPicWidth
        {
            get
            {
                return this._FinalPicWidth;
            }
            set
            {
                this._FinalPicWidth = value;
            }
        }
        
        private int _AdvanceCount;
        
        public int AdvanceCount
        {
            get
            {
                return this._AdvanceCount;
            }
            set
            {
                this._AdvanceCount = value;
            }
        }

        private int _Status;

        /// <summary>
        /// The server key TaskState fills Status, whose setter goes through Set.
        /// </summary>
        [JsonProperty("TaskState")]
        public int Status
        {
            get
            {
                return this._Status;
            }
            set
            {
                this.Set<int>(ref this._Status, value, "Status");
            }
        }
    
        private int _BucketPortNo;

        /// <summary>
        /// Number of the render line (BucketPortInfo.ex_No) the task runs on.
        /// </summary>
        public int BucketPortNo
        {
            get
            {
                return this._BucketPortNo;
            }
            set
            {
                this._BucketPortNo = value;
            }
        }

        private string _Label;

        /// <summary>
        /// Node group the task was sent to (LineNode.bucket_tagid).
        /// </summary>
        public string Label
        {
            get
            {
                return this._Label;
            }
            set
            {
                this._Label = value;
            }
        }

        /// <summary>
        /// The task's id (TaskId), the id the 设置 dialog sends its timeout for.
        /// </summary>
        public string submit_id
        {
            // Computed on every read from TaskId, with no field of its own; e.g. a TaskId of 1024
            // gives "1024". Newtonsoft writes this property out but cannot read it back, since it
            // has no setter. TaskId's plain setter does not pass anything to Set under submit_id
            // either.
            get
            {
                return this.TaskId.ToString();
            }
        }

        /// <summary>
        /// This property has no attribute, so it is filled from a JSON key named setting.
        /// </summary>
        private TaskSetting _setting;

        public TaskSetting setting
        {
            get
            {
                return this._setting;
            }
            set
            {
                this._setting = value;
            }
        }
    }
}
