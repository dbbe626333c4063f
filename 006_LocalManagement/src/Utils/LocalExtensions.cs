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

        /// <summary>
        /// Empties the queue (net48's ConcurrentQueue has no Clear).
        /// </summary>
        public static void Clear<T>(this ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out _))
            {
            }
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
