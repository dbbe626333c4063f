/*
 * Holds an image's id, URL and cover flag, and copies itself into a new instance with the same
 * three values.
 */
using Caliburn.Micro;
using MImageWaterfallView;
using PelneZa;
using Newtonsoft.Json;

namespace LocalManagement.Models
{
    public class ImageInfo : NotifyBase
    {
        
        private string id;
        private string imageUrl;
        private bool isCover;

        public ImageInfo(string url)
        {
            IsCover = false;
            ImageUrl = url;
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        public bool IsCover
        {
            get { return isCover; }
            // Only IsCover goes through the base class's Set helper; Id and ImageUrl write their
            // fields directly.
            set { Set(ref isCover, value); }
        }

        

        public ImageInfo Clone()
        {
            // The copy gets its URL through the constructor, which first sets IsCover to false;
            // the initializer then overwrites IsCover with this instance's value.
            ImageInfo model = new ImageInfo(ImageUrl)
            {
                Id = this.Id,
                IsCover = this.IsCover,
            };
            return model;
        }

    }
}
