/*
 * Describes one object listing: the objects in Contents, the names in CommonPrefixes, and the
 * listing's own settings beside them, all as properties over private fields with no logic.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CloudRenderWindows.Model
{
    public class FileRoot
    {
        private string _name;
        private string _prefix;
        /// <summary>
        /// Maxkeys, IsTruncated and the other scalars stay strings here, so any number or
        /// true/false reading is left to the caller.
        /// </summary>
        private string _maxkeys;
        private string _delimiter;
        private string _isTruncated;
        private string _nextMarker;
        /// <summary>
        /// Neither list is created by this class; both stay null until set.
        /// </summary>
        private List<ContentsItem> _contents;
        private List<string> _commonPrefixes;
        public string Name { get { return _name; } set { _name = value; } }
		public string Prefix { get { return _prefix; } set { _prefix = value; } }
		public string Maxkeys { get { return _maxkeys; } set { _maxkeys = value; } }
		public string Delimiter { get { return _delimiter; } set { _delimiter = value; } }
		public string IsTruncated { get { return _isTruncated; } set { _isTruncated = value; } }
		public string NextMarker { get { return _nextMarker; } set { _nextMarker = value; } }
		public List<ContentsItem> Contents { get { return _contents; } set { _contents = value; } }
		public List<string> CommonPrefixes { get { return _commonPrefixes; } set { _commonPrefixes = value; } }
	}
}
