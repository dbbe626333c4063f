/*
 * Holds a reply's code and message, both as text, so code is not numeric.
 */
namespace LocalManagement.Models.Api.SearchImage
{
    public class ServiceExecuteResult
    {
        private string _code = "";
        private string _msg = "";

        public string code { get => _code; set { _code = value; } }
        public string message { get => _msg; set { _msg = value; } }
    }
}
