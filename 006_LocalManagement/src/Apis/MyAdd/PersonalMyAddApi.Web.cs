using System.Threading.Tasks;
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
    }
}
