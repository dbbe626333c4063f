using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Panorama.ViewModels
{
    /// <summary>
    /// View helpers of the dialogs. The window manager finds and binds a dialog's view by name
    /// when it is shown, so LoadForView has nothing left to load; PlayOpenAnimation fades the
    /// view in.
    /// </summary>
    internal static class ViewLoader
    {
        public enum Type
        {
            Dialog
        }

        public static void LoadForView(object viewModel, string path, Type type)
        {
        }

        public static void PlayOpenAnimation(object viewModel, object view)
        {
            if (view is UIElement element)
                element.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(200)));
        }
    }
}
