using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;

namespace LocalManagement
{
    /// <summary>
    /// Small conversions the library code calls as extension methods.
    /// </summary>
    public static class LocalExtensions
    {
        public static string ToJsonString(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonDeserialize<T>(this string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Empties the queue (net48's ConcurrentQueue has no Clear).
        /// </summary>
        public static void Clear<T>(this ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out _))
            {
            }
        }

        /// <summary>
        /// The items joined with the separator.
        /// </summary>
        public static string PinJieString(this System.Collections.Generic.IEnumerable<string> items, string separator)
        {
            return string.Join(separator, items);
        }

        /// <summary>
        /// The text as a whole number, or 0 when it is none.
        /// </summary>
        public static long ToInt64(this string text)
        {
            return long.TryParse(text, out var value) ? value : 0;
        }

        public static int ToInt32(this string text)
        {
            return int.TryParse(text, out var value) ? value : 0;
        }

        public static bool IsNullOrWhiteSpace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        public static bool IsNotNullOrWhiteSpace(this string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// True when the text is null or empty.
        /// </summary>
        public static bool EmptyHandle(this string text)
        {
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// The text without a trailing separator: "a、b、" gives "a、b".
        /// </summary>
        public static string TrimByLastOut(this string text, char separator)
        {
            return text != null && text.Length > 0 && text[text.Length - 1] == separator ? text.Substring(0, text.Length - 1) : text;
        }

        /// <summary>
        /// The value, or 0 when there is none.
        /// </summary>
        public static int GetNotNull(this int? value)
        {
            return value ?? 0;
        }

        /// <summary>
        /// The [Description] text of an enum value, or its name.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// The first descendant of type T in the visual tree, or null.
        /// </summary>
        public static T GetVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            foreach (var child in parent.GetVisualChildren<T>())
            {
                return child;
            }
            return null;
        }

        /// <summary>
        /// All descendants of type T in the visual tree, nearest first.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> GetVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            var queue = new System.Collections.Generic.Queue<DependencyObject>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var count = VisualTreeHelper.GetChildrenCount(current);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                    {
                        yield return found;
                    }
                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Drags the window with the mouse; ignored when the left button is not down.
        /// </summary>
        public static void TryToMoveWindow(this Window window)
        {
            try
            {
                window.DragMove();
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// The nearest ancestor of type T in the visual tree, or null.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
