/*
 * Holds two string values, a web address and a code.
 */
namespace RalriLia.Shared.Model
{
    public class ComparShareResult
    {
        public string web_url { get; set; }

        public string lyk_code { get; set; }
    }
}
