using System.Configuration;
using System.Xml.Linq;

namespace CloudRenderWindows.Properties
{
    /// <summary>
    /// 模块的用户设置：渲染接口的应用代码与渲染设置（3x 结果保存格式）
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string appcode
        {
            get { return (string)this["appcode"]; }
            set { this["appcode"] = value; }
        }

        [UserScopedSetting]
        public XElement RenderSetting
        {
            get { return (XElement)this["RenderSetting"]; }
            set { this["RenderSetting"] = value; }
        }
    }
}
