/*
 * Holds one text advertisement read from JSON with Newtonsoft.Json. The ad_id, place_id,
 * ad_content, ad_link, link_type and activity_id keys fill the matching properties. The text and
 * font properties have no JsonProperty attribute, so they bind under their own member names. Id,
 * PlaceId, Content and Link keep their values in private fields behind accessors marked
 * NoInlining, and the other properties are auto-properties.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace PelneZa
{
    public class Advertising
    {
        /// <summary>
        /// Backing fields for Id, PlaceId, Content and Link. When a key is missing from the JSON,
        /// the numbers stay 0 and the strings stay null.
        /// </summary>
        private int id;
        private int placeId;
        private string content;
        private string link;
        /// <summary>
        /// 广告ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_id")]
        public int Id
        {
            // NoInlining keeps each accessor a real method call; reads and writes still go
            // straight to the backing field.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return id;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// 广告位ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("place_id")]
        public int PlaceId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return placeId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                placeId = value;
            }
        }

        /// <summary>
        /// 广告内容
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_content")]
        public string Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return content;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                content = value;
            }
        }

        /// <summary>
        /// 广告链接
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_link")]
        public string Link
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return link;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                link = value;
            }
        }
        /// <summary>
        /// 点击后的动作：0 用系统浏览器打开 Link，1 打开活动，2 只关闭，3 打开设置
        /// </summary>
        [Newtonsoft.Json.JsonProperty("link_type")]
        public int LinkType { get; set; }

        /// <summary>
        /// LinkType 为 1 时打开的活动
        /// </summary>
        [Newtonsoft.Json.JsonProperty("activity_id")]
        public int ActivityId { get; set; }

        /// <summary>
        /// 文字广告的文本
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// 文字广告的字体
        /// </summary>
        public string font { get; set; }

        /// <summary>
        /// Public parameterless constructor, which Newtonsoft.Json uses to create the object before
        /// it assigns the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Advertising()
        {
        }
    }
}
