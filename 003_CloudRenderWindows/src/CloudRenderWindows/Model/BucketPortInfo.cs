using Newtonsoft.Json;
using System.Collections.Generic;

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
		private int _exNo;
		private int _lineType;
		private int _type;
		private string _port;
		private string _isShow;
		private bool _isUpdate;
		private List<LineNode> _nodes;
		private string _key;
		/// <summary>
		/// Line number; a task's BucketPortNo names the line it runs on.
		/// </summary>
		public int ex_No { get { return _exNo; } set { _exNo = value; } }
		public int LineType { get { return _lineType; } set { _lineType = value; } }
		public int Type { get { return _type; } set { _type = value; } }
		public string Port { get { return _port; } set { _port = value; } }
		/// <summary>
		/// Local folder for downloaded results, relative to the render folder; empty for the default.
		/// </summary>
		public string IsShow { get { return _isShow; } set { _isShow = value; } }
		public bool IsUpdate { get { return _isUpdate; } set { _isUpdate = value; } }
		public List<LineNode> nodes { get { return _nodes; } set { _nodes = value; } }
		/// <summary>
		/// Bucket prefix of the line; a download's engineVersionBucketPrex names its line.
		/// </summary>
		public string key { get { return _key; } set { _key = value; } }
	}
}
