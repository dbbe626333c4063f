/*
 * Pairs a Language enum value with the string that LanguageHelper.GetValueFromEnum gives for it,
 * which serves as Name, and with a specific CultureInfo built from that string. Name and Type are
 * fixed at construction, while Culture can be replaced later.
 */
namespace PelneZa
{
    /// <summary>
    /// 语言信息
    /// </summary>
    public class LanguageInfo
    {
        private readonly string actionName = null;

        /// <summary>
        /// 语言名称，调用语言资源时作为参数传入
        /// </summary>
        public string Name
        {
            get
            {
                return actionName;
            }
        }

        /// <summary>
        /// 语言类型
        /// </summary>
        public Language Type
        {
            get
            {
                return language;
            }
        }

        private readonly Language language;

        private System.Globalization.CultureInfo culture = null;
        /// <summary>
        /// 获取其对应的<see cref="System.Globalization.CultureInfo"/>
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get => culture;
            set => culture = value;
        }

        /// <summary>
        /// 根据语言类型构建LanguageInfo
        /// </summary>
        /// <param name="language"></param>
        public LanguageInfo(Language language)
        {
            this.language = language;
            this.actionName = LanguageHelper.GetValueFromEnum(language);
            // CreateSpecificCulture throws if the enum's string is not a culture name .NET
            // recognises, so construction fails for such a value; a neutral name such as "en" is
            // mapped to a specific culture.
            culture = System.Globalization.CultureInfo.CreateSpecificCulture(this.actionName);
        }
    }

}
