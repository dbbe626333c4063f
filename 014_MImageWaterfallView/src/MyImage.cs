/*
 * Holds one image's size, aspect ratio, addresses, index and loaded bitmap as plain properties,
 * and implements a model interface and INotifyPropertyChanged. Of all the setters, only
 * BitmapImage's raises PropertyChanged.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace MImageWaterfallView
{
   public class MyImage: global::MImageWaterfallView.Models.IMImage,global::System.ComponentModel.INotifyPropertyChanged
    {
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// AspectRatio is stored as given and is not derived from ImageWidth and ImageHeight, so
		/// callers must keep the three consistent.
		/// </summary>
		public double AspectRatio { get => aspectRatio; set { aspectRatio = value; } }
		public int ImageWidth { get => imageWidth; set { imageWidth = value; } }
		public int ImageHeight { get => imageHeight; set { imageHeight = value; } }
		/// <summary>
		/// Compares by reference and returns early, so assigning the same ImageSource again raises
		/// no notification.
		/// </summary>
		public ImageSource BitmapImage { get => bitmapImage; set { if (bitmapImage == value) return; bitmapImage = value; OnPropertyChanged(Bootstrap2.InitGuard.h8lCLJemrT(620)); } }
		public string Url { get => url; set { url = value; } }
		public string ImageUrl { get => imageUrl; set { imageUrl = value; } }
		public string ImageIndex { get => imageIndex; set { imageIndex = value; } }

		private double aspectRatio;
		private int imageWidth;
		private int imageHeight;
		private System.Windows.Media.ImageSource bitmapImage;
		private string url;
		private string imageUrl;
		private string imageIndex;
		/// <summary>
		/// Copying the event to a local before the null check means a handler removed on another
		/// thread after the check is still invoked once instead of causing a null call.
		/// </summary>
		private void OnPropertyChanged(string propertyName) { PropertyChangedEventHandler handler = this.PropertyChanged; PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName); if (handler == null) return; handler(this, args); }


    }
}
