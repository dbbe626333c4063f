namespace Panorama.Properties
{
    /// <summary>
    /// The module's display texts.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The "no choice" entry first in the category and member lists.
        /// </summary>
        public static string None => "无";
    }
}
