/*
 * Registers CacheImage's default style and provides a fade-in animation helper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PelneZa;

namespace LocalManagement.Controls;

public partial class CacheImage
{
    /// <summary>
    /// Makes the control look up a default style keyed by CacheImage instead of the one for Image.
    /// </summary>
    static CacheImage()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(CacheImage), new FrameworkPropertyMetadata(typeof(CacheImage)));
    }

    /// <summary>
    /// Animates the given object's Opacity from 0 to 1 over 500 ms; any failure, such as an
    /// argument that is not a DependencyObject, is logged instead of thrown.
    /// </summary>
    private static void PlayFadeInAnimation(object e)
    {
        try
        {
            var ic = new Storyboard();

            var da = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(500)));
            Storyboard.SetTarget(da, (DependencyObject) e);
            Storyboard.SetTargetProperty(da, new PropertyPath("Opacity"));

            ic.Children.Add(da);
            ic.Begin();
        }
        catch (Exception ex)
        {
            GlobalInfo.Log.Error(ex);
        }
    }
}
