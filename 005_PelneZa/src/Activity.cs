using Newtonsoft.Json;
using System;

namespace PelneZa
{
    /// <summary>
    /// 活动
    /// </summary>
    public class Activity
    {
        /// <summary>
        /// 活动ID
        /// </summary>
        [JsonProperty("activity_id")]
        public int Id { get; set; }

        /// <summary>
        /// 活动标题
        /// </summary>
        [JsonProperty("activity_title")]
        public string Title { get; set; }

        /// <summary>
        /// 窗口宽度
        /// </summary>
        [JsonProperty("window_width")]
        public int WindowWidth { get; set; }

        /// <summary>
        /// 窗口高度
        /// </summary>
        [JsonProperty("window_height")]
        public int WindowHeight { get; set; }

        /// <summary>
        /// 活动类型
        /// </summary>
        [JsonProperty("activity_type")]
        public ActivityType Type { get; set; }

        /// <summary>
        /// 活动荷载
        /// <para>根据活动类型，这个荷载可能是一个网页地址</para>
        /// <para>或者json数据</para>
        /// </summary>
        [JsonProperty("activity_payload")]
        public string Payload { get; set; }

        /// <summary>
        /// 活动内容视图
        /// <para>用于显示数据的列表格式，由服务端提供</para>
        /// </summary>
        [JsonProperty("activity_content_client_view")]
        public string ClientView { get; set; }

        /// <summary>
        /// 活动内容广告图
        /// </summary>
        [JsonProperty("activity_content_ad_img")]
        public string AdImageUrl { get; set; }

        /// <summary>
        /// 活动内容广告链接
        /// </summary>
        [JsonProperty("activity_content_ad_url")]
        public string AdLinkUrl { get; set; }

        /// <summary>
        /// 活动内容网页地址
        /// </summary>
        [JsonProperty("activity_content_web_url")]
        public string WebUrl { get; set; }

        /// <summary>
        /// 活动开始时间
        /// </summary>
        [JsonProperty("activity_start_time")]
        public long StartTime { get; set; }

        /// <summary>
        /// 活动结束时间
        /// </summary>
        [JsonProperty("activity_end_time")]
        public long EndTime { get; set; }

        /// <summary>
        /// 所属地点id
        /// </summary>
        [JsonProperty("place_id")]
        public int PlaceId { get; set; }

        /// <summary>
        /// 是否显示标题栏
        /// </summary>
        [JsonProperty("show_title")]
        public bool ShowTitle { get; set; } = true;

        /// <summary>
        /// 最低所需通行证版本
        /// </summary>
        [JsonProperty("min_plugin_version_id")]
        public int MinPluginVersion { get; set; }

        /// <summary>
        /// 是否登录后打开
        /// </summary>
        [JsonProperty("need_login")]
        public bool login { get; set; } = true;

        /// <summary>
        /// 活动的营销内容（页面与元素）
        /// </summary>
        public System.Collections.Generic.List<Campaign> Campaigns { get; set; } = new System.Collections.Generic.List<Campaign>();
    }
}
