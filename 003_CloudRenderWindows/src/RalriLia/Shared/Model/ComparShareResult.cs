namespace RalriLia.Shared.Model
{
    /// <summary>
    /// Result of creating a short share link: the full web address and its short code.
    /// </summary>
    public class ComparShareResult
    {
        /// <summary>
        /// url
        /// </summary>
        public string web_url { get; set; }

        /// <summary>
        /// 短码
        /// </summary>
        public string lyk_code { get; set; }
    }
}
