using System;
using System.ComponentModel;
using System.Reflection;

namespace FirstPage
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [Description] text, or null when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        /// <summary>
        /// The value's [Description] text, or its name when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value) => value.GetDescription() ?? value.ToString();
    }
}
