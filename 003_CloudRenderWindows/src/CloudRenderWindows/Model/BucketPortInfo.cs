using Newtonsoft.Json;

namespace CloudRenderWindows.Model
{
    /// <summary>
    /// One storage bucket endpoint; the preferred flag lets a caller choose among several entries.
    /// </summary>
    public class BucketPortInfo
    {
        private string _exUrl;
        private bool _preferred;
        private string _suffix;
        private string _bucket;
        public string ex_Url { get { return _exUrl; } set { _exUrl = value; } }
		public bool preferred { get { return _preferred; } set { _preferred = value; } }
		public string Suffix { get { return _suffix; } set { _suffix = value; } }
		public string Bucket { get { return _bucket; } set { _bucket = value; } }
	}
}
