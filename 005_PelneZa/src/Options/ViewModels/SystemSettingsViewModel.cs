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
        /// The toggle fields start false. Nothing here loads them from saved settings.
        /// </summary>
        public SystemSettingsViewModel()
        {

        }

        /// <summary>
        /// The value saved is the opposite of the field's current value: a true field stores
        /// "false".
        /// </summary>
        public void DoNotLoadedExceptionScriptChecked()
        {
            SettingsHelper.UpdateSetting("DoNotLoadedExceptionScript", this._DoNotLoadedExceptionScript ? "false" : "true");
        }
        /// <summary>
        /// Same pattern: a true field stores "false" under the "DoNotChangedUAC" key.
        /// </summary>
        public void DoNotChangedUACChecked()
        {
            SettingsHelper.UpdateSetting("DoNotChangedUAC", this._DoNotChangedUAC ? "false" : "true");
        }
    }
}
