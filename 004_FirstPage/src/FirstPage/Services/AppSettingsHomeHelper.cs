namespace linCommon.Comm
{
    /// <summary>
    /// Host of the share-listing API; defaults to the backend address.
    /// </summary>
    public static class AppSettingsHomeHelper
    {
        public static HomeConfig _config = new HomeConfig();

        public class HomeConfig
        {
            public string ApiLanZouHost { get; set; } = PelneZa.ApiAddress.Main;
        }
    }
}
