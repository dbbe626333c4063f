using Caliburn.Micro;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 客户端设置：每个开关保存在程序配置的 appSettings 中（键为属性名）
    /// </summary>
    public class ClientSettingsViewModel : Screen
    {
        /// <summary>
        /// 开机启动
        /// </summary>
        public bool BootStartup { get => Read(); set => Save(value); }

        /// <summary>
        /// 开机启动时最大化
        /// </summary>
        public bool MaxBoots { get => Read(); set => Save(value); }

        /// <summary>
        /// 关闭时最小化到任务栏
        /// </summary>
        public bool CloseIntoTaskbar { get => Read(); set => Save(value); }

        /// <summary>
        /// 关闭时不再确认
        /// </summary>
        public bool CloseNotConfirm { get => Read(); set => Save(value); }

        /// <summary>
        /// 拖拽时最小化
        /// </summary>
        public bool MinimizeWhenDragging { get => Read(); set => Save(value); }

        private static bool Read([CallerMemberName] string key = null)
        {
            bool.TryParse(ConfigurationManager.AppSettings[key], out var value);
            return value;
        }

        private void Save(bool value, [CallerMemberName] string key = null)
        {
            SettingsHelper.UpdateSetting(key, value ? "true" : "false");
            NotifyOfPropertyChange(key);
        }
    }
}
