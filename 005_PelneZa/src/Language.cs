using System;
using System.ComponentModel;
using System.Reflection;

namespace PelneZa
{
    /// <summary>
    /// 界面语言
    /// </summary>
    public enum Language
    {
        [Description("zh-CN")]
        Chinese,
        [Description("en-US")]
        English
    }

    public static class LanguageHelper
    {
        /// <summary>
        /// 语言对应的区域名（枚举值的 Description）
        /// </summary>
        public static string GetValueFromEnum(Language language)
        {
            var field = typeof(Language).GetField(language.ToString());
            var description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? language.ToString();
        }

        /// <summary>
        /// 按键取界面文字（Languages/Resource）
        /// </summary>
        public static string Get(string key)
        {
            return Languages.Resource.ResourceManager.GetString(key, Languages.Resource.Culture);
        }

        /// <summary>
        /// 文字在当前语言下的译文，没有时为原文
        /// </summary>
        public static string GetTranslate(this System.Windows.Application application, string text) => LanguageManager.GetValue(text);
    }
}
