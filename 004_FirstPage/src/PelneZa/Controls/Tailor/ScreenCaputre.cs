using System;
using System.Windows.Media.Imaging;

namespace PelneZa.Controls.Tailor
{
    /// <summary>
    /// Stand-in for the picture crop tool: it shows no crop window and hands back the whole
    /// picture as the cut, then closes.
    /// </summary>
    public class ScreenCaputre
    {
        public event EventHandler<ScreenCaputredEventArgs> ScreenCaputred;

        public event EventHandler Closed;

        public void Initialize(int margin, object owner, string picturePath, int maxWidth, int maxHeight)
        {
            var frame = BitmapFrame.Create(new Uri(picturePath), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            ScreenCaputred?.Invoke(this, new ScreenCaputredEventArgs(frame));
            Closed?.Invoke(this, EventArgs.Empty);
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
