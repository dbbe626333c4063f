namespace Panorama.ViewModels
{
    /// <summary>
    /// Path segments of the panorama web pages the items open.
    /// </summary>
    internal static class ApiCollections
    {
        /// <summary>
        /// Segment before the user id in a works page address ({Work}/{segment}/{user id}).
        /// </summary>
        public static string PreVr_works_userid { get; set; } = "works";
    }
}
