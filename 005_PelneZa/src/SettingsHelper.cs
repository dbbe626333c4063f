using System.Configuration;

namespace PelneZa
{
    public static class SettingsHelper
    {
        /// <summary>
        /// 写入程序配置文件的 appSettings 项（没有时添加）
        /// </summary>
        public static void UpdateSetting(string key, string value)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settings = config.AppSettings.Settings;
            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
