/*
 * Supplies the enterprise version of the advertising request, which posts a fixed ad type to the
 * text-ad URL.
 */
using System;
using System.Threading.Tasks;
using PelneZa;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        public async Task<WebResult<Advertising>> GetAdvertising()
        {
            return await GlobalInfo.Web.PostAsync<WebResult<Advertising>>(TextAdUrl, new { ad_type = "10286" }, true);
        }
    }
}
