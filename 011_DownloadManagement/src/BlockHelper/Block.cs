using System;

namespace DownloadManagement.BlockHelper
{
    /// <summary>
    /// 下载块基类
    /// </summary>
    [Serializable]
    public class Block
    {
        private long _Start;
        /// <summary>
        /// 下载开始位置
        /// </summary>
        public long Start { get => _Start; set => _Start = value; }
        /// <summary>
        /// Length is int while Start and End are long, so one block can describe at most
        /// int.MaxValue bytes.
        /// </summary>
        private int _Length;
        /// <summary>
        /// 下载长度
        /// </summary>
        public int Length { get => _Length; set => _Length = value; }

        private long _End;

        /// <summary>
        /// 下载结束位置
        /// <see cref="Length"/> =<see cref="End"/>-<see cref="Start"/>
        /// </summary>
        public long End { get => _End; set => _End = value; }
        private long _MaxLength;
        /// <summary>
        /// 内存数据长度
        /// </summary>
        public long MaxLength { get => _MaxLength; set => _MaxLength = value; }
        /// <summary>
        /// Not serialized, so after deserialization SavePath is null and must be set again.
        /// </summary>
        [NonSerialized] private string _SavePath;

        /// <summary>
        /// 缓冲文件地址
        /// </summary>
        public string SavePath { get => _SavePath; set => _SavePath = value; }
    }
}
