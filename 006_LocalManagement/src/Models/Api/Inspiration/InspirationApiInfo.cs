/*
 * JSON model for one self-built inspiration as returned by the API. It carries an id, name, source
 * URL, update time, image size and URL, class and group ids, and tags. Unlike InspirationAddInfo
 * it has no base class, and each property only reads and writes its field.
 */
using LocalManagement.Utils;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// Api 自建灵感json模型类
    /// </summary>
    public class InspirationApiInfo 
    {
        /// <summary>
        /// Id fields here are plain ints, so a key missing from the JSON leaves 0 rather than the
        /// null that InspirationAddInfo would keep.
        /// </summary>
        private int _inspiration_id;

        public int inspiration_id { get => _inspiration_id; set
            {
                _inspiration_id = value;
                
            } }

        private string _inspiration_name;

        public string inspiration_name { get => _inspiration_name; set
            {
                _inspiration_name = value;
                
            } }
        private string _from_url;

        public string from_url { get => _from_url; set
            {
                _from_url = value;
                
            } }

        /// <summary>
        /// Kept as the raw string, since no date parsing happens here.
        /// </summary>
        private string _update_time;

        public string update_time { get => _update_time; set
            {
                _update_time = value;
                
            } }
        /// <summary>
        /// width and height default to 0 when they are absent from the JSON.
        /// </summary>
        private int _width;

        public int width { get => _width; set
            {
                _width = value;
               
            } }

        private int _height;

        public int height { get => _height; set
            {
                _height = value;
                
            } }
        private string _img_url;

        public string img_url { get => _img_url; set
            {
                _img_url = value;
                
            } }
        private int _class_id;

        public int class_id { get => _class_id; set
            {
                _class_id = value;
               
            } }
        private int _group_id;

        public int group_id { get => _group_id; set
            {
                _group_id = value;
                
            } }
        private string _tags;

        public string tags { get => _tags; set
            {
                _tags = value;
                
            } }
    }
}
