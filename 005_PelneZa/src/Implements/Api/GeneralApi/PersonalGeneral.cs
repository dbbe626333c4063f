using System;
using System.Threading.Tasks;

namespace PelneZa.Implements.Api.GeneralApi
{
    public class PersonalGeneral : IGeneral
    {
        public async Task<WebResult<Advertising>> TextAd(string location)
        {
            // location is appended to the path as is, without URL escaping, so it must already
            // form a valid path segment.
            return await RalriLiaWebApi.GetJsonObj<Advertising>("Ad/Text/Assign/" + location, true);
        }

        public async Task<WebResult<MediaAdvertising>> MediaAd(string location)
        {
            return await RalriLiaWebApi.GetJsonObj<MediaAdvertising>("Ad/Media/Assign/" + location,true);
        }

        public async Task<WebResult<Advertising>> TopTextAd()
        {
            // Unlike the assign calls, this passes no second argument to GetJsonObj.
            return await RalriLiaWebApi.GetJsonObj<Advertising>("Ad/Text/Top");
        }

        public async Task<WebResult<Activity>> ActivityAd(int id)
        {
            // A negative id puts a "-" into the path.
            return await RalriLiaWebApi.GetJsonObj<Activity>("Activity/Ad/" + id);
        }
    }
}
