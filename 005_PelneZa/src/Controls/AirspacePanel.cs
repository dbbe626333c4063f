/*
 * Replaces its own content with a screen-captured picture of itself while FixAirspace is true, and
 * puts the real content back when it turns false. TakeSnapshot copies the panel's on-screen pixels
 * into a GDI+ bitmap, converts that through PNG into a frozen WPF image, and parks the real
 * content in _hostedContent. UnshookParentWindow reverses the swap. A snapshot that is requested
 * before the panel is loaded is taken later by the Loaded handler.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PelneZa.Controls
{
	public partial class AirspacePanel: ContentControl
	{
		private Image imageControl;
		private object _hostedContent;

		public bool FixAirspace
		{
			get { return (bool)GetValue(FixAirspaceProperty); }
			set { SetValue(FixAirspaceProperty, value); }
		}

		public AirspacePanel() : base()
		{
			// Fill stretches the device-pixel capture back over the panel's layout size.
			imageControl = new Image { Stretch = Stretch.Fill };
			Loaded += AirspacePanel_Loaded;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		static void FixAirspaceProperty_PropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var panel = sender as AirspacePanel;
			if (panel == null)
				return;
			if (panel.FixAirspace)
				panel.TakeSnapshot();
			else
				panel.UnshookParentWindow();
		}

		private void TakeSnapshot()
		{
			// Skipping when the image is already shown keeps _hostedContent from being overwritten
			// with the image itself.
			if (!IsLoaded || ReferenceEquals(Content, imageControl))
				return;
			// PointToScreen throws unless the visual is connected to a presentation source.
			if (PresentationSource.FromVisual(this) == null)
				return;

			// Screen points are device pixels, so DPI scaling is included: a 100x50 panel at 150%
			// gives a 150x75 bitmap.
			var topLeft = PointToScreen(new Point(0, 0));
			var bottomRight = PointToScreen(new Point(ActualWidth, ActualHeight));
			var width = (int)Math.Round(bottomRight.X - topLeft.X);
			var height = (int)Math.Round(bottomRight.Y - topLeft.Y);
			if (width <= 0 || height <= 0)
				return;

			using (var bmp = new System.Drawing.Bitmap(width, height))
			{
				using (var graphics = System.Drawing.Graphics.FromImage(bmp))
				{
					// This copies whatever is on screen over that rectangle, including any windows
					// that overlap it.
					graphics.CopyFromScreen((int)Math.Round(topLeft.X), (int)Math.Round(topLeft.Y), 0, 0, bmp.Size);
				}
				imageControl.Source = GetImageSourceFromBitmap(bmp);
			}

			// The content must be saved before it is replaced, or the restore would lose it.
			_hostedContent = Content;
			Content = imageControl;
		}

		private void UnshookParentWindow()
		{
			if (ReferenceEquals(Content, imageControl))
			{
				Content = _hostedContent;
			}
			_hostedContent = null;
			imageControl.Source = null;
		}

		public ImageSource GetImageSourceFromBitmap(System.Drawing.Bitmap bitmap)
		{
			if (bitmap == null)
				return null;
			using (var memory = new MemoryStream())
			{
				bitmap.Save(memory, ImageFormat.Png);
				// Save leaves the stream at its end, so it has to be rewound before decoding.
				memory.Position = 0;
				var image = new BitmapImage();
				image.BeginInit();
				// OnLoad decodes during EndInit, which lets the stream be disposed when the using
				// block ends.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.StreamSource = memory;
				image.EndInit();
				image.Freeze();
				return image;
			}
		}

		private void AirspacePanel_Loaded(object sender, RoutedEventArgs e)
		{
			if (FixAirspace)
				TakeSnapshot();
		}
	}
}
