/*
 * Holds the upload details for one image as four values: an integer id, a URL string, an MD5
 * string and a flag for whether it still needs uploading. The same four values are repeated for
 * its cover image. Each property reads and writes its own backing field directly, with no checks,
 * so nulls, zero ids and mismatched values pass through unchanged.
 */
namespace LocalManagement.Models.Api.Inspiration
{
    public class InspirationImgOssInfo
    {
        private int _ImgId;
        public int img_id
        {
            get { return _ImgId; }
            set
            {
                _ImgId = value;
            }
        }

        private string _Image_url;
        public string img_url
        {
            get { return _Image_url; }
            set
            {
                _Image_url = value;
            }
        }

        private string _Img_md5;
        public string img_md5
        {
            get { return _Img_md5; }
            set
            {
                _Img_md5 = value;
            }
        }

        private bool _Need_upload;
        public bool need_upload
        {
            get { return _Need_upload; }
            set
            {
                _Need_upload = value;
            }
        }

        #region Cover

        /// <summary>
        /// These cover fields are independent of the main image fields, so the cover can carry its
        /// own need-upload state.
        /// </summary>
        private int _Cover_imgid;
        public int cover_img_id
        {
            get { return _Cover_imgid; }
            set
            {
                _Cover_imgid = value;
            }
        }

        private string _Cover_imgurl;
        public string cover_img_url
        {
            get { return _Cover_imgurl; }
            set
            {
                _Cover_imgurl = value;
            }
        }

        private string _Cover_md5;
        public string cover_md5
        {
            get { return _Cover_md5; }
            set
            {
                _Cover_md5 = value;
            }
        }

        private bool _Cover_need_upload;
        public bool cover_need_upload
        {
            get { return _Cover_need_upload; }
            set
            {
                _Cover_need_upload = value;
            }
        }
        #endregion
    }
}
