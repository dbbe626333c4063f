/*
 * Holds one activity's window size, type, content and placement settings as plain get/set
 * properties, with no serialization attributes on any of them.
 */
using System.Xml.Serialization;

namespace PelneZa.Models.Api
{
    public class NewActivityDto
    {
        public int activity_id { get; set; }
        public string activity_title { get; set; }
        /// <summary>
        /// Width and height are doubles, so fractional window sizes are kept as given.
        /// </summary>
        public double window_width { get; set; }
        public double window_height { get; set; }
        public int activity_type { get; set; }
        public string activity_payload { get; set; }
        public string activity_content_client_view { get; set; }
        public string activity_content_ad_img { get; set; }
        public string activity_content_ad_url { get; set; }
        public string activity_content_web_url { get; set; }
        public int show_title { get; set; }
        public int place_id { get; set; }
    }
}
