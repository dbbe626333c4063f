using Newtonsoft.Json.Linq;
using PelneZa;

namespace Panorama.Utils
{
    /// <summary>
    /// Reply of a Backstage endpoint: code (1 = success), msg, and data left as JSON for the
    /// caller to read.
    /// </summary>
    public class JsonWebResult : WebResult
    {
        public int code
        {
            get => status;
            set => status = value;
        }

        public new JToken data
        {
            get => base.data as JToken;
            set => base.data = value;
        }
    }

    public static class JsonToWebResult
    {
        public static JsonWebResult Do(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return new JsonWebResult { code = 0, msg = string.Empty };
            var jo = JObject.Parse(json);
            return new JsonWebResult
            {
                code = (int?)(jo["code"] ?? jo["status"]) ?? 0,
                msg = (string)jo["msg"],
                data = jo["data"]
            };
        }
    }
}
