/*
 * Holds a web address and a resource code as two settable strings.
 */
namespace RalriLia.Shared.Model
{
    public class ComparShareResult
    {
        public string web_url { get; set; }
        /// <summary>
        /// 资源码
        /// </summary>
        public string lyk_code { get; set; }
    }
}
