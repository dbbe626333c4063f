namespace PelneZa.Utils.CountryCode
{
    /// <summary>
    /// 国家或地区的代号
    /// </summary>
    public class CountryCodeModel
    {
        /// <summary>
        /// Both fields start null until set; no format is checked on Code.
        /// </summary>
        private string m_Code;
        private string m_Country;

        /// <summary>
        /// 国家或地区的代号
        /// </summary>
        public string Code { get => m_Code; set => m_Code = value; }
        /// <summary>
        /// 国家或者地区的名称
        /// </summary>
        public string Country { get => m_Country; set => m_Country = value; }

    }
}
