/*
 * Attaches to a ScrollViewer and, once it has loaded, swaps its non-public ScrollInfo for a
 * ScrollInfoAdapter wrapping the original.
 */
using Microsoft.Xaml.Behaviors;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MImageWaterfallView
{
public class SmoothScrollViewerBehavior : Behavior<ScrollViewer>
{
protected override void OnAttached()
{
base.OnAttached();
AssociatedObject.Loaded += delegate
{
// ScrollInfo is non-public, so reflection reaches it; the old value is read before being replaced
// so it can be wrapped.
var propertyInfo = AssociatedObject.GetType().GetProperty("ScrollInfo", BindingFlags.Instance | BindingFlags.NonPublic);
propertyInfo.SetValue(AssociatedObject, new ScrollInfoAdapter((IScrollInfo)propertyInfo.GetValue(AssociatedObject)));
};
}
}
}
