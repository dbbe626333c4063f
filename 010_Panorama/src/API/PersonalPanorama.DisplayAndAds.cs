/*
 * Sends library and banner requests through the shared MgWeb singleton, each method posting an
 * anonymous form object and returning the parsed WebResult; ids go as one comma-joined string and
 * flags as "1" or "0".
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Threading.Tasks;
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Panorama.Bean;

namespace Panorama.API
{
    public partial class PersonalPanorama : IPanorama
    {
        public async Task<WebResult> LoginAsync(string password, List<int> ids, bool encrypt)
        {
            // A null or empty password leaves passwd out of the request instead of sending an
            // empty value.
            if (string.IsNullOrEmpty(password))
            {
                // Ids [3, 7] become library_ids "3,7"; an empty list gives "".
                return await MgWeb.Singleton.PostAsync<WebResult>(RequestInterface.AddLibrary, new { library_ids = string.Join(",", ids), is_encrypted = encrypt ? "1" : "0" }, true);
            }
            return await MgWeb.Singleton.PostAsync<WebResult>(RequestInterface.AddLibrary, new { library_ids = string.Join(",", ids), is_encrypted = encrypt ? "1" : "0", passwd = password }, true);
        }

        public async Task<WebResult> DisplayAsync(List<int> ids, bool display)
        {
            return await MgWeb.Singleton.PostAsync<WebResult>(RequestInterface.Display, new { library_ids = string.Join(",", ids), is_show = display ? "1" : "0" }, true);
        }

        public async Task<WebResult<Advertising>> GetAds()
        {
            // The banner request sends only type "1" and no ids.
            return await MgWeb.Singleton.PostAsync<WebResult<Advertising>>(RequestInterface.BannerList, new { type="1" }, true);
        }
    }
}
