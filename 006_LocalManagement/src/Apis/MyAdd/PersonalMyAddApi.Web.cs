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
        /// becomes T.
        /// </summary>
        private static Task<T> HttpPostAsync<T>(string url, object param, bool encrypted = true)
        {
            return GlobalInfo.Web.PostAsync<T>(url, param, encrypted);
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
