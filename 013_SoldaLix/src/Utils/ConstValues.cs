namespace SoldaLix.Utils
{
    /// <summary>
    /// Names of the settings file (DataPath\ConfigFilename.ini) and its section.
    /// </summary>
    public static class ConstValues
    {
        public const string ConfigFilename = "SoldaLix";

        public const string ConfigSection = "Config";
    }
}
