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
			// Only a path to an existing file gives an empty picture, not the file's content. Null
			// never matches, so it goes on to decoding, where it throws and is logged.
			if (File.Exists(text))
			{
				outFileImage.Source = new BitmapImage();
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
