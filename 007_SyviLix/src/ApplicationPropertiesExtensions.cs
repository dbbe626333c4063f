using System.Collections;

namespace SyviLix
{
    /// <summary>
    /// Writes and reads the application's properties (Application.Properties) by StringToken key.
    /// </summary>
    public static class ApplicationPropertiesExtensions
    {
        /// <summary>
        /// Sets the value kept under the key.
        /// </summary>
        public static void Regenerate(this IDictionary properties, int key, object value)
        {
            properties[key] = value;
        }

        /// <summary>
        /// The value kept under the key (null when none).
        /// </summary>
        public static object ReduceTo(this IDictionary properties, int key)
        {
            return properties[key];
        }
    }
}
