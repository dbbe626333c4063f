/*
 * Holds one render subtask as it arrives in JSON and as it is bound in the WPF UI. Id is mapped to
 * the "id" key explicitly, while the lowercase members such as frame_type, index, url,
 * frame_status and render_info take their JSON keys from their own names. The members marked
 * JsonIgnore are the bitmap, the two image-position strings and Margin. They are client-side only,
 * so they stay at their defaults after deserializing until UI code sets them.
 */
using PelneZa;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CloudRenderWindows
{
    /// <summary>
    /// 子任务
    /// </summary>
    public class ChildTaskInfo : NotifyBase
    {
        #region 字段
        private long id;
        private int frameType;
        private int taskIndex;
        private string taskUrl;
        /// <summary>
        /// Not filled from JSON, so whatever code displays the subtask has to assign it.
        /// </summary>
        private BitmapImage taskChildImgUrlBitmap;
        private int frameStatus;          // 子任务状态
        private string imgRect;
        private string imgRectDetail;
        private string renderInfo;
        private Thickness margin;
        #endregion
        #region 属性

        /// <summary>
        /// 子任务ID
        /// </summary>
        [JsonProperty("id")]
        public long Id { get => id; set => id = value; }

        /// <summary>
        /// 帧类型（等于“0”时为图片，否则为视频）
        /// </summary>
        public int frame_type { get => frameType; set => frameType = value; }

        /// <summary>
        /// 任务索引
        /// </summary>
        public int index { get => taskIndex; set => taskIndex = value; }

        /// <summary>
        /// 任务地址
        /// </summary>
        public string url { get => taskUrl; set => taskUrl = value; }

        /// <summary>
        /// 任务Bitmap
        /// </summary>
        [JsonIgnore]
        public BitmapImage TaskChildImgUrlBitmap
        {
            get => taskChildImgUrlBitmap;
            // Goes through the Set helper inherited from NotifyBase, as do ImgRect, ImgRectDetail,
            // render_info and Margin, whereas Id, frame_type, index, url and frame_status write
            // their fields directly.
            set => Set(ref taskChildImgUrlBitmap, value);
        }

        /// <summary>
        /// 子任务状态
        /// </summary>
        public int frame_status { get => frameStatus; set => frameStatus = value; }

        /// <summary>
        /// 图片位置
        /// </summary>
        [JsonIgnore]
        public string ImgRect { get => imgRect; set => Set(ref imgRect, value); }

        /// <summary>
        /// 详细图片位置显示
        /// </summary>
        [JsonIgnore]
        public string ImgRectDetail { get => imgRectDetail; set => Set(ref imgRectDetail, value); }

        /// <summary>
        /// 信息
        /// </summary>
        public string render_info { get => renderInfo; set => Set(ref renderInfo, value); }

        /// <summary>
        /// 边距
        /// </summary>
        [JsonIgnore]
        public Thickness Margin { get => margin; set => Set(ref margin, value); }

        #endregion
        #region 构造方法
        /// <summary>
        /// ChildTaskInfo构造方法
        /// </summary>
        public ChildTaskInfo()
        {
        }
        #endregion
    }
}
