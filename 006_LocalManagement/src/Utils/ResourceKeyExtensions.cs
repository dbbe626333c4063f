using System.Windows;

namespace LocalManagement
{
    /// <summary>
    /// Looks a resource key up in the application's resources.
    /// </summary>
    public static class ResourceKeyExtensions
    {
        /// <summary>
        /// The resource stored under this key, or null when the application has none.
        /// </summary>
        public static object FindStaticResources(this string key)
        {
            return Application.Current?.TryFindResource(key);
        }
    }
}
