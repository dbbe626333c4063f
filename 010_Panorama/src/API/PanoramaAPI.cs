/*
 * Declares the advertising call on the panorama interface, plus a static factory that asks LykApi
 * for an IPanorama by passing it the personal and enterprise implementation types.
 */
using System.Threading.Tasks;
using PelneZa;
using Newtonsoft.Json;

namespace Panorama.API
{
    public partial interface IPanorama
    {

        Task<WebResult<Advertising>> GetAdvertising();
    }

    public abstract class Implements
    {
        public static IPanorama GetAPI()
        {
            return LykApi.GetApi<IPanorama, PersonalPanorama, EnterprisePanorama, PersonalPanorama, PersonalPanorama>();
        }
    }
}
