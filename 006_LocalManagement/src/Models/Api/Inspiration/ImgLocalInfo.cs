/*
 * Holds what is known about one image file on local disk: its absolute path, extension, an
 * identifying hash, pixel size and its relative path in an OSS bucket. Each property only stores
 * and returns its backing field, with no validation.
 */
using Microsoft.Win32;

namespace LocalManagement.Models.Api.Inspiration
{
    public class ImgLocalInfo
    {
        private string _ImgPath;
        /// <summary>
        /// 获取图片的绝对路径
        /// </summary>
        public string ImgPath { get => _ImgPath; set
            {
                _ImgPath = value;
                
            } }
        
        private string _Extension;
        /// <summary>
        /// 获取图片扩展名
        /// </summary>
        public string Extension { get => _Extension; set => _Extension = value; }
        private string _Hash;

        /// <summary>
        /// 返回创建图片的唯一编号
        /// </summary>
        public string Hash { get => _Hash; set => _Hash = value; }

        /// <summary>
        /// Width and Height are plain ints that stay 0 until assigned.
        /// </summary>
        private int _Width;

        public int Width { get => _Width; set
            {
                _Width = value;
                
            } }

        private int _Height;

        public int Height { get => _Height; set
            {
                _Height = value;
               
            } }


        /// <summary>
        /// Unlike ImgPath, which is local and absolute, this path is relative to the bucket.
        /// </summary>
        private string _OssRelPath;

        /// <summary>
        /// 图片在OSS存储桶上的相对路径
        /// </summary>
        public string OssRelPath { get => _OssRelPath; set =>  _OssRelPath = value; }
    }
}
