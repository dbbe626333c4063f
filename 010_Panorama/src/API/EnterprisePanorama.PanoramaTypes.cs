/*
 * Static async wrappers that each send one request through the client returned by
 * SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr) and hand back the deserialized WebResult. Most
 * methods post an id payload, while GetPanoramaTypeList uses GetAsync with no body; all pass true
 * as the final argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa;
using Panorama.Models;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        public static async Task<WebResult<List<PanoramaType>>> GetPanoramaTypeList()
        {
            // Task.Run given a lambda that returns a Task unwraps it, so awaiting yields the
            // WebResult itself rather than a nested task.
            return await Task.Run(() =>
            {
                return SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr).GetAsync<WebResult<List<PanoramaType>>>(gSIz2xf0KtQyOW1xvzY(), null, true);
            });
        }

        public static async Task<WebResult> UserHandpiece(int id)
        {
            return await SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr).PostAsync<WebResult>(TextAdUrl(), new IdPayload<int>(id), true);
        }

        public static async Task<WebResult> GetPanoramaTypeNew(int id)
        {
            return await Task.Run(() =>
            {
                // The body is an anonymous object with a userid property, not the IdPayload
                // wrapper the other posts use.
                return SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr).PostAsync<WebResult>(JV0UWBiCeT.qYoo4ujqPq, new { userid = id }, true);
            });
        }

        public static async Task<WebResult> Search(int id)
        {
            return await SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr).PostAsync<WebResult>(DeleteUrl(), new IdPayload<int>(id), true);
        }

        public static async Task<int> QueryPanoramaType(int id)
        {
            var result = await SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr).PostAsync<WebResult>(gFxca5buI2(), new IdPayload<int>(id), true);

            // A null result and any status other than 1 both return 0, so callers cannot tell a
            // failed request from a real zero.
            if (result == null)
            {
                return 0;
            }

            if (result.status != 1)
            {
                return 0;
            }

            // result.data is passed through KelpHolder.mosr1Cyhw and then CobaltHolder.mosr1Cyhw
            // to produce the int that is returned.
            return CobaltHolder.mosr1Cyhw(KelpHolder.mosr1Cyhw(result.data, KelpHolder.sDiBosk3ng), CobaltHolder.Instance);
        }
    }
}
