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
    }
}
