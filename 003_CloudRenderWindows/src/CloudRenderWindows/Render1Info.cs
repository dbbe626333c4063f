using PelneZa;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace CloudRenderWindows
{
    /// <summary>
    /// Tasks 控制台渲染管理类
    /// </summary>
    public  class Render1Info: NotifyBase
    {

        /// <summary>
        /// Only TaskNodes is initialised here. The imgs list stays null until the JSON supplies it.
        /// </summary>
        public Render1Info()
        {
            // TaskNodes starts as an empty collection, so bindings and callers can add sub-tasks
            // without a null check. It stays non-null unless something assigns null to the
            // property.
            TaskNodes = new ObservableCollection<ChildTaskInfo>();
        }
        /// <summary>
        /// Tasks 控制台渲染管理类的id 任务的id
        /// </summary>
        [JsonProperty("task_id")]
        public Int64 TaskID { get; set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        [JsonProperty("scene_name")]
        public string SceneName { get; set; }

        /// <summary>
        /// 任务渲染的模型
        /// </summary>
        [JsonProperty("render_camera")]
        public string RenderCamera { get; set; }

        /// <summary>
        /// 任务拿截图
        /// </summary>
        [JsonProperty("small_pic")]
        public string TaskImgUrl { get; set; }

        /// <summary>
        /// This holds the decoded thumbnail, kept apart from the TaskImgUrl string. Filling
        /// TaskImgUrl does not set this field; it stays null until something assigns the image.
        /// </summary>
        private BitmapImage taskImgUrlBitmap;

        /// <summary>
        /// 任务缩略图BitmapImage
        /// </summary>
        public BitmapImage TaskImgUrlBitmap
        {
            get { return taskImgUrlBitmap; }
            // The assignment goes through Set so the screen is told when the thumbnail changes.
            // The other plain auto-properties raise no change notice when they are reassigned.
            set { Set(ref taskImgUrlBitmap, value); }
        }

        private int status;

        /// <summary>
        /// 渲染管理类的状态
        /// </summary>
        public int Status { get { return status; } set { Set(ref status, value); } }

        /// <summary>
        /// 用户id
        /// </summary>

        public int user_id { get; set; }
        /// <summary>
        /// 这个任务被下载次数
        /// </summary>
        public int down_times { get; set; }
        /// <summary>
        /// 超时 当前任务已经超过的时间
        /// </summary>
        [JsonProperty("over_time")]
        public Int32 OverTime { get; set; }

        public string submit_id { get; set; }

        public CloudRenderWindows.Model.TaskSetting setting { get; set; }
        /// <summary>
        /// 任务的创建时间
        /// </summary>
        [JsonProperty("create_time")]
        public  Int64 CreateTime { get; set; }
        
        /// <summary>
        /// 开始渲染的时间
        /// </summary>
        [JsonProperty("start_time")]
        public Int64 StartTime { get; set; }
      
        /// <summary>
        /// 任务渲染完成时间
        /// </summary>
        [JsonProperty("end_time")]
        public long EndTime { get; set; }
        /// <summary>
        /// 渲染时长
        /// </summary>
        public Int64 exetime { get; set; }
        /// <summary>
        /// 渲染单价 用于进度计算
        /// </summary>
        public decimal thread_price { get; set; }
        /// <summary>
        /// 原文说明 开关数* 每张图片渲染时间 
        /// </summary>
        public int thread_total { get; set; }
        /// <summary>
        /// 只要渲染一张 便知道是多少分钟一根线程渲染一张图
        /// </summary>
        public int thread_one { get; set; }

        /// <summary>
        /// 每一特效单价
        /// </summary>
        public Decimal spacing_unit_price { get; set; }

        /// <summary>
        ///只有序列帧文件 
        /// </summary>
        public string output_file_name { get; set; }

        /// <summary>
        /// 渲染管理类宽
        /// </summary>
        public double width { get; set; }
        /// <summary>
        /// 渲染管理类高
        /// </summary>
        public double height { get; set; }
        /// <summary>
        /// 当前任务价格
        /// </summary>
        public int fee_value { get; set; }
        /// <summary>
        /// 欠费的钱
        /// </summary>
        public int fee_arrears { get; set; }
        /// <summary>
        /// 分帧集合图片列表
        /// </summary>
        public List<ChildTaskInfo> imgs { get; set; }
        /// <summary>
        /// This is the backing field for TaskNodes. Only the property setter should write it, so
        /// the change notice is not skipped.
        /// </summary>
        private ObservableCollection<ChildTaskInfo> nodes;
        /// <summary>
        /// 节点列表
        /// </summary>
        public  ObservableCollection<ChildTaskInfo> TaskNodes 
        {
            // This returns the live collection, not a copy. Changes made through it reach any
            // bound view.
            get { return nodes; }
            // Assigning a new collection notifies that the TaskNodes property changed. Adding or
            // removing items on the same collection is reported by the ObservableCollection itself
            // instead.
            set { Set(ref nodes, value); }
        }
        /// <summary>
        /// 当前排队人数
        /// </summary>
        [JsonProperty("waiting_line_num")]
        public int WaitingCount { get; set; }

        /// <summary>
        /// 提交方
        /// </summary>
        public string storage_url { get; set; }
        /// <summary>
        /// 是否使用过优惠
        /// </summary>
        public bool isActivity { get; set; }
        /// <summary>
        /// 是否使用最新
        /// </summary>
        public int is_newest { get; set; }
        /// <summary>
        /// 是否使用渲染优惠
        /// </summary>
        public bool is_use_render_coupon { get; set; }

        /// <summary>
        ///true： 专业版   false : 普通版
        /// </summary>
        public bool userType { get; set; }
        public int costnode { get; set; }
        public string discount_info { get; set; }

    }
}
