namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// Stand-in for the resource classes the detail page looks its texts up in. It decodes
    /// nothing: every entry is an empty string.
    /// </summary>
    internal static class Strings
    {
        public static string DetailViewModel_Failed_to_obtain_panoramic_data_information => string.Empty;
        public static string Tips => string.Empty;
    }

    /// <summary>
    /// Stand-in (see Strings): decodes nothing.
    /// </summary>
    internal static class ResourceLookup
    {
        public static string PanoramaOpened => string.Empty;
    }
}

namespace LocalManagement.ViewModels.MyAdd.Properties
{
    /// <summary>
    /// Stand-in (see LocalManagement.ViewModels.MyAdd.Strings): decodes nothing.
    /// </summary>
    internal static class Resources
    {
        public static string EditPanoramaTip => string.Empty;
    }
}
