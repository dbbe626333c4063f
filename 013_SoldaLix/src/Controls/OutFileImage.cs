using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SoldaLix.Controls
{
	public class OutFileImage : Image
	{
		public static readonly DependencyProperty OutFileImageUrlProperty = DependencyProperty.RegisterAttached("OutFileImageUrl", typeof(string), typeof(OutFileImage), new PropertyMetadata(new PropertyChangedCallback(OutFileImage.UpdateImageUri)));

		public string OutFileImageUrl
		{
			get
			{
				return (string)this.GetValue(OutFileImage.OutFileImageUrlProperty);
			}
			set
			{
				this.SetValue(OutFileImage.OutFileImageUrlProperty, value);
			}
		}

		private static void UpdateImageUri(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			OutFileImage outFileImage = (OutFileImage)d;
			string text = e.NewValue as string;
			// No path clears the picture, so a reset or a new capture no longer shows the old one.
			if (string.IsNullOrEmpty(text))
			{
				outFileImage.Source = null;
				return;
			}
			// A path to an existing file shows that file, read at once so the file stays free to
			// delete.
			if (File.Exists(text))
			{
				BitmapImage fileImage = new BitmapImage();
				fileImage.BeginInit();
				fileImage.CacheOption = BitmapCacheOption.OnLoad;
				fileImage.UriSource = new Uri(text);
				fileImage.EndInit();
				outFileImage.Source = fileImage;
				return;
			}
			try
			{
				BitmapImage bitmapImage = new BitmapImage();
				// Decoding errors are logged here without leaving; the bitmap is still frozen and
				// assigned below.
				try
				{
					bitmapImage.BeginInit();
					bitmapImage.StreamSource = new MemoryStream(Convert.FromBase64String(text));
					bitmapImage.EndInit();
				}
				catch (Exception ex)
				{
					GlobalInfo.Log("UpdateImageUri: set bitmape image failed, url = " + text, ex);
				}
				bitmapImage.Freeze();
				outFileImage.Source = bitmapImage;
			}
			catch (Exception ex2)
			{
				GlobalInfo.Log("UpdateImageUri: set bitmape image failed, url = " + text, ex2);
			}
		}
	}
}
