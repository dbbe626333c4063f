/*
 * Holds the detail of an online resource on top of the shared ResDto fields: author data, images,
 * download link, password and description, tags, collect state and a nested object with a detail
 * request URL. Each image entry carries its cover flag, image strings, an upload record id and a
 * bitmap that JSON skips.
 */
using PelneZa.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelneZa.Models
{
    public class OnlineResDetailDto : ResDto
    {
        public UserTitleEnums user_title { get; set; }
        public string author_img { get;  set; }
        public List<DetailImageInfo> imgs { get; set; }
        public int DownChannel { get; set; }
        public string Key { get; set; }
        public string Serial { get; set; }
        public bool IsFans { get; set; }
        public bool IsLockUp { get; set; }
        public int DownloadCount { get; set; }
        public string Query { get; set; }
        public bool IsShowNext { get; set; }
        public string DownLiuYunKuLink { get; set; }
        public string DownPassword { get; set; }
        public string DownloadDesc { get; set; }
        public string FileTypeDesc { get; set; }
        /// <summary>
        /// Declared as long, so a file size beyond the int range still fits.
        /// </summary>
        public long FileSizePart { get; set; }
        public List<string> Tags { get; set; }
        public string res_name_alias { get; set; }
        public string remark { get; set; }
        public string Owner { get; set; }
        public bool is_collect { get; set; }
        public OnlineDetailReq OnlineDetailReq { get; set; }
    }
    /// <summary>
    /// 详情请求
    /// </summary>
    public class OnlineDetailReq
    {
        public string DetailReqUrl { get; set; }
    }
    /// <summary>
    /// Derives from NotifyBase, but its properties use plain setters and do not call Set.
    /// </summary>
    public class DetailImageInfo : NotifyBase
    {
        /// <summary>
        /// Defaults to false, so an image is not the cover unless the data sets it.
        /// </summary>
        public bool is_cover { get;  set; }= false;
        public string thuimg88 { get; set; }
        public string res_img { get; set; }
        public DetailImageUpload uploadDto { get; set; }
        /// <summary>
        /// Json.NET ignores this WPF BitmapImage, so it is never written or read and must be loaded
        /// separately.
        /// </summary>
        [JsonIgnore]
        public System.Windows.Media.Imaging.BitmapImage ImageSocure { get; set; }
    }
    /// <summary>
    /// 图片上传记录
    /// </summary>
    public class DetailImageUpload
    {
        public int id { get; set; }
    }
}
