using Caliburn.Micro;
using System.Windows;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SystemSettingsViewModel : Screen
    {
        private bool _DoNotLoadedExceptionScript;
        /// <summary>
        /// 关闭加载异常脚本提示
        /// </summary>
        public bool DoNotLoadedExceptionScript
        {
            get { return _DoNotLoadedExceptionScript; }
            set { if (_DoNotLoadedExceptionScript != value) _DoNotLoadedExceptionScript = value; }
        }

        private bool _DoNotChangedUAC;
        /// <summary>
        /// 不更改UAC设置
        /// </summary>
        public bool DoNotChangedUAC
        {
            get { return _DoNotChangedUAC; }
            set { if (_DoNotChangedUAC != value) _DoNotChangedUAC = value; }
        }

        /// <summary>
        /// The toggle fields start from the values saved in the program's appSettings.
        /// </summary>
        public SystemSettingsViewModel()
        {
            bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["DoNotLoadedExceptionScript"], out _DoNotLoadedExceptionScript);
            bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["DoNotChangedUAC"], out _DoNotChangedUAC);
        }

        /// <summary>
        /// Saves the flag the check box has just set.
        /// </summary>
        public void DoNotLoadedExceptionScriptChecked()
        {
            SettingsHelper.UpdateSetting("DoNotLoadedExceptionScript", this._DoNotLoadedExceptionScript ? "true" : "false");
        }
        /// <summary>
        /// Same for the "DoNotChangedUAC" key.
        /// </summary>
        public void DoNotChangedUACChecked()
        {
            SettingsHelper.UpdateSetting("DoNotChangedUAC", this._DoNotChangedUAC ? "true" : "false");
        }
    }
}
