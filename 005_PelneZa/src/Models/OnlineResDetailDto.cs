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
    }
    /// <summary>
    /// Derives from NotifyBase; is_cover defaults to false when the JSON omits it.
    /// </summary>
    public class DetailImageInfo : NotifyBase
    {
        public bool is_cover { get;  set; }= false;
        public string thuimg88 { get; set; }
        public string res_img { get; set; }
        /// <summary>
        /// Held only in memory; JsonIgnore keeps the bitmap out of serialization.
        /// </summary>
        [JsonIgnore]
        public System.Windows.Media.Imaging.BitmapImage ImageSocure { get; set; }
    }
}
