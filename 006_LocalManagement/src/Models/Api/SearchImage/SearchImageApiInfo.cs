/*
 * Describes one image resource record, with an id, type, image data string, delete flag, source
 * and update time; the property names are lowercase with underscores.
 */
namespace LocalManagement.Models.Api.SearchImage
{
    public class SearchImageApiInfo
    {

        private int _id = 0;
        private int _restype = 0;
        private string _resimgflow = "";
        private int _delete = 0;
        private int _ressource = 0;
        private long _updatetime = 0;

        /// <summary>
        /// Exposed as ll_id but backed by the field _id.
        /// </summary>
        public int ll_id { get => _id; set { _id = value; } }
        public int res_type { get => _restype; set { _restype = value; } }
        public string res_img_flow { get => _resimgflow; set { _resimgflow = value; } }
        /// <summary>
        /// An int flag that defaults to 0.
        /// </summary>
        public int is_delete { get => _delete; set { _delete = value; } }
        public int res_source { get => _ressource; set { _ressource = value; } }
        public long update_time { get => _updatetime; set { _updatetime = value; } }
    }
}
