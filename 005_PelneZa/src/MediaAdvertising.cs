/*
 * Describes one media advertisement read from JSON with Newtonsoft.Json. The ad_id, place_id,
 * ad_title, ad_image and ad_link keys map to Id, PlaceId, Title, Source and Link, so the image key
 * feeds Source. Banner, ActivityId and MediaAdvertisingType have no JsonProperty attribute, so the
 * serializer matches them by their own names, and Banner takes a nested MediaAdvertisingBanner
 * object.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace PelneZa
{
    public class MediaAdvertising
    {
        private int id;
        private int placeId;
        private string title;
        private string source;
        private string link;
        /// <summary>
        /// 广告ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_id")]
        public int Id
        {
            // Every JSON-mapped accessor here is marked NoInlining, so each read or write stays a
            // separate method call.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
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
                return default;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// 广告标题
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_title")]
        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// 媒体源
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ad_image")]
        public string Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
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
                return default;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        /// <summary>
        /// 所在横幅
        /// </summary>
        public MediaAdvertisingBanner Banner { get; set; }

        /// <summary>
        /// 关联的活动ID
        /// </summary>
        public int ActivityId { get; set; }

        /// <summary>
        /// 广告类型
        /// </summary>
        public Enums.MediaAdvertisingType MediaAdvertisingType { get; set; }

        /// <summary>
        /// Public parameterless constructor, so Newtonsoft.Json can create an instance before it
        /// assigns the properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MediaAdvertising()
        {
        }
    }
}
