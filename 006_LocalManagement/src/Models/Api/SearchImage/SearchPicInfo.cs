/*
 * Holds one hit from an image search: an image id, a local id, a match score and a further integer
 * id. Each property is a plain wrapper over its field.
 */
using LocalManagement.Utils;
using Newtonsoft.Json;

namespace LocalManagement.Models.Api.SearchImage
{
    public class SearchPicInfo
    {
        private string _imgid;
        private string _llid;

        private double _score;
        private int _RealJalvoDorId;

        public string imgid { get => _imgid; set
            {
                _imgid = value;
            
            } }
        /// <summary>
        /// Maps the JSON key llid onto LocalId, while the other properties bind by their own names.
        /// </summary>
        [JsonProperty("llid")]
        public string LocalId { get => _llid; set
            {
                _llid = value;
                

            } }

        public double score { get => _score; set
            {
                _score = value;
                
            } }
        /// <summary>
        /// 正经Id
        /// </summary>
        public int RealJalvoDorId { get => _RealJalvoDorId; set
            {
                _RealJalvoDorId = value;
                

            } }

    }
}
