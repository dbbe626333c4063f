/*
 * Holds the description of one downloadable server file, from its identifier and size to its
 * download addresses, save location and checksum. Each property only reads or writes a private
 * field, with no validation or side effects, so an instance is a plain data carrier whose values
 * are whatever the caller sets.
 */
using System;

namespace DownloadManagement.BlockHelper
{
    public class ServerDownloadFile
    {
        /// <summary>
        /// Shared by Id and ResID: setting ResID to 7 makes Id return 7 as well.
        /// </summary>
        private int _id;
        /// <summary>
        /// Defaults to 0; nothing here ties it to the bytes actually downloaded.
        /// </summary>
        private long _length;
        private Uri _url;
        /// <summary>
        /// Kept apart from _url so the address a download started from survives if Url is later
        /// replaced.
        /// </summary>
        private Uri _originUrl;

        /// <summary>
        /// Only stored; this class never moves or touches the file.
        /// </summary>
        private string _savePath;
        /// <summary>
        /// Stored as given; nothing here computes the hash or checks its format.
        /// </summary>
        private string _md5;
        private string _suffix;
        /// <summary>
        /// Numeric code stored as-is; the string fields above and _aliasId stay null until
        /// assigned.
        /// </summary>
        private int _typeId;
        private string _aliasId;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 资源ID (same value as <see cref="Id"/>)
        /// </summary>
        public int ResID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        /// <summary>
        /// 下载地址
        /// </summary>
        public Uri Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        /// <summary>
        /// 原始的url
        /// </summary>
        public Uri OriginUrl
        {
            get
            {
                return _originUrl;
            }
            set
            {
                _originUrl = value;
            }
        }

        /// <summary>
        /// 保存路径,用于后续的直接移动处理
        /// </summary>
        public string SavePath
        {
            get
            {
                return _savePath;
            }
            set
            {
                _savePath = value;
            }
        }

        /// <summary>
        /// 文件的MD5
        /// </summary>
        public string MD5
        {
            get
            {
                return _md5;
            }
            set
            {
                _md5 = value;
            }
        }

        /// <summary>
        /// 后缀名
        /// </summary>
        public string Suffix
        {
            get
            {
                return _suffix;
            }
            set
            {
                _suffix = value;
            }
        }
        public int TypeId
        {
            get
            {
                return _typeId;
            }
            set
            {
                _typeId = value;
            }
        }

        public string AliasId
        {
            get
            {
                return _aliasId;
            }
            set
            {
                _aliasId = value;
            }
        }
    }
}
