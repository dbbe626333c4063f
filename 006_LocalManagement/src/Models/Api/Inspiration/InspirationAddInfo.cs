/*
 * JSON model for the request that adds a self-built inspiration through the API. It carries a
 * name, description, tags, class and group ids, source URL, image and cover image ids, and an
 * inspiration id. Every property only stores its value, and the class inherits from PropertyUtil.
 */
using LocalManagement.Utils;

namespace LocalManagement.Models.Api.Inspiration
{
    /// <summary>
    /// 自建灵感Api 添加信息 json模型类
    /// </summary>
    public class InspirationAddInfo : PropertyUtil
    {
        /// <summary>
        /// Property names are lowercase with underscores and have no JsonProperty attributes, so
        /// name-based serialization emits them unchanged as keys.
        /// </summary>
        string _name;

        public string name { get => _name; set
            {
                _name = value;
                
            } }
        string _describe;

        public string describe { get => _describe; set
            {
                _describe = value;
                
            } }
        string _tags;

        public string tags { get => _tags; set
            {
                _tags = value;
                
            } }
        /// <summary>
        /// The ids are nullable, so an id that is never set stays null rather than 0.
        /// </summary>
        int? _class_id;

        public int? class_id { get => _class_id; set
            {
                _class_id = value;
                
            } }
        int? _group_id;
        public int? group_id { get => _group_id; set
            {
                _group_id = value;
               
            } }
        string _from_url;
        public string from_url { get => _from_url; set
            {
                _from_url = value;
                
            } }
        /// <summary>
        /// Image ids and cover image ids are each held as one string, not as a list.
        /// </summary>
        string _img_ids;

        public string img_ids { get => _img_ids; set
            {
                _img_ids = value;
                
            } }
        string _cover_img_ids;

        public string cover_img_ids { get => _cover_img_ids; set
            {
                _cover_img_ids = value;
                
            } }
        int? _inspiration_id;

        public int? inspiration_id { get => _inspiration_id; set
            {
                _inspiration_id = value;
                
            } }
    }
}
