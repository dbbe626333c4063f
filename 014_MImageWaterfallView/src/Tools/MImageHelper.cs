using System.Windows;
using System.Windows.Media;

namespace MImageWaterfallView.Tools
{
    public static partial class MImageHelper
    {
        /// <summary>
        /// Depth-first search of the visual tree. It returns the first descendant of type T, or
        /// null if there is none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Walks up the visual tree from the element and returns the first ancestor of type T, or
        /// null if there is none.
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = VisualTreeHelper.GetParent(element);

            return element as T;
        }
    }
}
