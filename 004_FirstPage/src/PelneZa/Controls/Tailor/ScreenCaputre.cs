using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace PelneZa.Controls.Tailor
{
    /// <summary>
    /// The picture crop window: shows the picture (scaled down to fit maxWidth by maxHeight), the
    /// user drags a rectangle on it (at least MinSide picture pixels a side, as far as the picture
    /// allows), and "确定" hands the cropped part, in the picture's own pixels, to ScreenCaputred and
    /// closes the window. Closed is raised whenever the window closes.
    /// </summary>
    public class ScreenCaputre
    {
        /// <summary>
        /// The smallest side of a crop, in picture pixels (the search refuses smaller pictures).
        /// </summary>
        public const int MinSide = 120;

        private Window _window;
        private Canvas _canvas;
        private Rectangle _selection;
        private BitmapSource _picture;
        private double _scale;
        private Point _start;
        private bool _dragging;

        public event EventHandler<ScreenCaputredEventArgs> ScreenCaputred;

        public event EventHandler Closed;

        /// <summary>
        /// Opens the crop window on the picture; margin is the space around it, owner (a Window, when
        /// given) the window it is centred on.
        /// </summary>
        public void Initialize(int margin, object owner, string picturePath, int maxWidth, int maxHeight)
        {
            _picture = BitmapFrame.Create(new Uri(picturePath), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            // Shown no larger than the picture itself.
            _scale = Math.Min(1d, Math.Min((double)maxWidth / _picture.PixelWidth, (double)maxHeight / _picture.PixelHeight));

            _canvas = new Canvas
            {
                Width = _picture.PixelWidth * _scale,
                Height = _picture.PixelHeight * _scale,
                Background = Brushes.Transparent,
                Cursor = Cursors.Cross,
                ClipToBounds = true
            };
            _canvas.Children.Add(new Image { Source = _picture, Width = _canvas.Width, Height = _canvas.Height, Stretch = Stretch.Fill });
            _selection = new Rectangle
            {
                Stroke = Brushes.DodgerBlue,
                StrokeThickness = 2,
                Fill = new SolidColorBrush(Color.FromArgb(48, 30, 144, 255)),
                Visibility = Visibility.Collapsed
            };
            _canvas.Children.Add(_selection);
            _canvas.MouseLeftButtonDown += Canvas_MouseLeftButtonDown;
            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseLeftButtonUp += Canvas_MouseLeftButtonUp;

            var ok = new Button { Content = "确定", MinWidth = 80, Margin = new Thickness(0, margin / 2, 0, 0), HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true };
            ok.Click += (s, e) => Cut();
            var panel = new DockPanel { Margin = new Thickness(margin) };
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(_canvas);

            _window = new Window
            {
                Title = "截图",
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                Owner = owner as Window,
                WindowStartupLocation = owner is Window ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            _window.KeyDown += (s, e) => { if (e.Key == Key.Escape) _window.Close(); };
            _window.Closed += (s, e) => Closed?.Invoke(this, EventArgs.Empty);
            _window.ShowDialog();
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _start = e.GetPosition(_canvas);
            _dragging = _canvas.CaptureMouse();
            Place(_start);
            _selection.Visibility = Visibility.Visible;
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
                Place(e.GetPosition(_canvas));
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!_dragging)
                return;
            _dragging = false;
            _canvas.ReleaseMouseCapture();
            Place(e.GetPosition(_canvas));
        }

        /// <summary>
        /// Sets the selection from the drag start to the point, grown to the smallest side and kept
        /// inside the picture.
        /// </summary>
        private void Place(Point end)
        {
            double min = MinSide * _scale;
            double width = Math.Min(Math.Max(Math.Abs(end.X - _start.X), min), _canvas.Width);
            double height = Math.Min(Math.Max(Math.Abs(end.Y - _start.Y), min), _canvas.Height);
            double left = end.X < _start.X ? _start.X - width : _start.X;
            double top = end.Y < _start.Y ? _start.Y - height : _start.Y;
            left = Math.Max(0, Math.Min(left, _canvas.Width - width));
            top = Math.Max(0, Math.Min(top, _canvas.Height - height));
            Canvas.SetLeft(_selection, left);
            Canvas.SetTop(_selection, top);
            _selection.Width = width;
            _selection.Height = height;
        }

        /// <summary>
        /// Hands back the selected part in picture pixels (at 96 dpi, so its size in WPF units is its
        /// size in pixels) and closes; nothing happens before a rectangle has been dragged.
        /// </summary>
        private void Cut()
        {
            if (_selection.Visibility != Visibility.Visible)
                return;

            int x = (int)Math.Round(Canvas.GetLeft(_selection) / _scale);
            int y = (int)Math.Round(Canvas.GetTop(_selection) / _scale);
            int width = Math.Min((int)Math.Round(_selection.Width / _scale), _picture.PixelWidth - x);
            int height = Math.Min((int)Math.Round(_selection.Height / _scale), _picture.PixelHeight - y);
            var crop = new CroppedBitmap(_picture, new Int32Rect(x, y, width, height));

            int stride = (width * crop.Format.BitsPerPixel + 7) / 8;
            var pixels = new byte[stride * height];
            crop.CopyPixels(pixels, stride, 0);
            var cut = BitmapSource.Create(width, height, 96, 96, crop.Format, crop.Palette, pixels, stride);

            ScreenCaputred?.Invoke(this, new ScreenCaputredEventArgs(cut));
            _window.Close();
        }
    }

    public class ScreenCaputredEventArgs : EventArgs
    {
        public ScreenCaputredEventArgs(BitmapSource bitmapFrame)
        {
            BitmapFrame = bitmapFrame;
        }

        public BitmapSource BitmapFrame { get; }
    }
}
