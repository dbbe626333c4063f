using PelneZa;

namespace FirstPage
{
    /// <summary>
    /// This module's running state: the resource the detail page shows now.
    /// </summary>
    public static class AppConfig
    {
        public static AppData ThisAPPData { get; } = new AppData();
    }

    public class AppData
    {
        /// <summary>
        /// Scheme of the backend's own links (e.g. "http://host/api"); such a link is no resource page.
        /// </summary>
        public string ApiScheme { get; set; } = ApiAddress.Main ?? "";

        public DataType CurrentResType { get; set; }

        public int CurrentUidAlias { get; set; }
    }
}
