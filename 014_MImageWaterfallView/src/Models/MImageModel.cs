/*
 * Holds one image's address, width and height, filled by Newtonsoft.Json from the res_cover,
 * cover_width and cover_height keys.
 */
using Newtonsoft.Json;

namespace MImageWaterfallView.Models
{
    public class MImageModel
    {
        [JsonProperty("res_cover")]
        public string ImgUrl { get; set; }

        [JsonProperty("cover_width")]
        public int ImgWidth { get; set; }

        [JsonProperty("cover_height")]
        public int ImgHeight { get; set; }
    }
}
