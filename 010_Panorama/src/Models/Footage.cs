/*
 * Holds resource items read from JSON. Footage maps the res_id, res_name and res_thumb_img keys
 * onto Id, Name and Image, and adds a Selected flag for bound views. HistoryImg is a plain url and
 * id pair.
 */
using Caliburn.Micro;
using Newtonsoft.Json;

namespace Panorama.Models
{
    public class Footage : PropertyChangedBase
    {
        #region Properties

        bool selected;
        /// <summary>
        /// Only Selected raises PropertyChanged; the other setters assign their fields directly.
        /// </summary>
        public bool Selected
        {
            get => selected;
            set => Set(ref selected, value);
        }

        int res_id;
        [JsonProperty("res_id")]
        public int Id
        {
            get => res_id;
            set => res_id = value;
        }

        string res_name;
        [JsonProperty("res_name")]
        public string Name
        {
            get => res_name;
            set => res_name = value;
        }

        string res_thumb_img;
        [JsonProperty("res_thumb_img")]
        public string Image
        {
            get => res_thumb_img;
            set => res_thumb_img = value;
        }

        #endregion
    }

    public class HistoryImg
    {
        public string url { get; set; }
        public int id { get; set; }
    }
}
