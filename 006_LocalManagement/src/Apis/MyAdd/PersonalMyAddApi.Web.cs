using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PelneZa;

namespace LocalManagement.Apis.MyAdd
{
    public partial class PersonalMyAddApi
    {
        /// <summary>
        /// Posts the parameter object's fields as a form to a personal-library call; the JSON reply
        /// becomes T. A call that can't be sent (no server, empty address) gives an empty T, a failed
        /// result (status 0), as the callers read it.
        /// </summary>
        private static async Task<T> HttpPostAsync<T>(string url, object param, bool encrypted = true) where T : class, new()
        {
            return await GlobalInfo.Web.PostAsync<T>(url, param, encrypted) ?? new T();
        }

        /// <summary>
        /// The public properties of a parameter object as a name/value dictionary that can take more keys.
        /// </summary>
        private static Dictionary<string, object> ObjectToDictionary(object param)
        {
            return JObject.FromObject(param).ToObject<Dictionary<string, object>>();
        }
    }
}
