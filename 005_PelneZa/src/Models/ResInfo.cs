/*
 * Holds one resource record read from JSON with Newtonsoft.Json and shown as an image item in a
 * panel layout. Attributes map the server's snake_case keys to the C# names, and properties
 * without attributes match keys by their own names. PerCentum, ArrangeRect and ImageScale are
 * ignored by the serializer and are set or worked out at runtime.
 */
using MImageWaterfallView.Models;
using Newtonsoft.Json;
using PelneZa.Controls;
using PelneZa.Models.DataBase;

namespace PelneZa.Models
{
    /// <summary>
    /// 资源信息
    /// </summary>
    public class ResInfo : LLRes, IAutoPanelItem, IMImage
    {       
        [JsonProperty("ll_id_alias")]
        public string LLIDAlias { get; set; }

        public string detail_url_alias { get; set; }

        [JsonProperty("rar_size")]
        public string RarSize { get; set; }

        public string ImageUrl { get; set; }

        [JsonProperty("res_price")]
        public decimal ResPrice { get; set; }
        /// <summary>
        /// Not read from or written to JSON, so it keeps its default until code sets it.
        /// </summary>
        [JsonIgnore]
        public double PerCentum { get; set; }

        [JsonProperty("renderer_version")]
        public int RenderVersion { get; set; }

        [JsonProperty("res_img_324")]
        public string Img324Url { get; set; }

        [JsonProperty("user_id")]
        public int AuthorId { get; set; }

        [JsonProperty("pay_type")]
        public int PayType { get; set; }


        public string web_res_url { get; set; }

        public string web_down_url { get; set; }

        public string web_vr_model_url { get; set; }
        public double AspectRatio { get; set; }
        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        /// <summary>
        /// AutoPanel 排布的位置
        /// </summary>
        [JsonIgnore]
        public System.Windows.Rect ArrangeRect { get; set; }

        /// <summary>
        /// Just returns AspectRatio, so an AspectRatio of 1.5 gives an ImageScale of 1.5.
        /// </summary>
        [JsonIgnore]
        public double ImageScale => AspectRatio;
    }
}
