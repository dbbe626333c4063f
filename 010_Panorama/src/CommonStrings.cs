namespace Panorama
{
    /// <summary>
    /// Stand-in for the string resources the dialogs look their messages up in. It decodes
    /// nothing: every entry is an empty string.
    /// </summary>
    internal static class CommonStrings
    {
        public static string DetailsPage011 => string.Empty;

        public static string PasswordValidate => string.Empty;
    }
}
