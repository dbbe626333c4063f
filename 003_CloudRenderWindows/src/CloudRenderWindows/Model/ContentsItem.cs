/*
 * Holds one stored object's metadata as plain settable properties, with no validation or
 * conversion; FileRoot gathers these in its Contents list.
 */
using Newtonsoft.Json;

namespace CloudRenderWindows.Model
{
    public class ContentsItem
    {
        private string _bucketName;
        private string _key;
        private string _mimeType;
        /// <summary>
        /// Held as an int, so a value outside the 32-bit signed range cannot be stored here; the
        /// same holds for CreateTime.
        /// </summary>
        private int _lastModified;
        private int _createTime;
        private string _eTag;
        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        private string _size;
        private string _storageClass;
        public string BucketName { get { return _bucketName; } set { _bucketName = value; } }
		public string Key { get { return _key; } set { _key = value; } }
		public string MimeType { get { return _mimeType; } set { _mimeType = value; } }
		public int LastModified { get { return _lastModified; } set { _lastModified = value; } }
		public int CreateTime { get { return _createTime; } set { _createTime = value; } }
		public string ETag { get { return _eTag; } set { _eTag = value; } }
		public string Size { get { return _size; } set { _size = value; } }
		public string StorageClass { get { return _storageClass; } set { _storageClass = value; } }
	}
}
