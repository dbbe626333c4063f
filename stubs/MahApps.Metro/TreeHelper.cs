// Stand-in for the tree walkers of MahApps.Metro.Controls (MahApps.Metro is not served):
// only Ancestors<T> and AncestorsAndSelf<T>, which 013 SoldaLix's Mvvm calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>
        /// The ancestors of the element of type T, nearest first (visual parent, else logical parent).
        /// </summary>
        public static IEnumerable<T> Ancestors<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = GetParent(element); parent != null; parent = GetParent(parent))
            {
                if (parent is T match)
                    yield return match;
            }
        }

        /// <summary>
        /// The element itself, when it is a T, followed by its ancestors of type T.
        /// </summary>
        public static IEnumerable<T> AncestorsAndSelf<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element is T self)
                yield return self;
            foreach (var ancestor in element.Ancestors<T>())
                yield return ancestor;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            var parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
