using PelneZa;
using PelneZa.Models;
using RalriLia.Shared.Render;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// The backend's resource-detail requests (ResUrl.DetailUrl plus "?id=..&type=.."), through GlobalInfo.Web.
    /// </summary>
    public class ApiPlatform
    {
        public static ApiPlatform Instance { get; } = new ApiPlatform();

        /// <summary>
        /// The detail of a resource by its id; null when the request fails.
        /// </summary>
        public Task<OnlineResDetailDto> GetResDetail(ResDto res)
        {
            return RefDetail($"{ResUrl.DetailUrl}?id={res?.LLID}&type={(int)(res?.ResType ?? DataType.None)}");
        }

        /// <summary>
        /// The detail behind a detail link, holding the link it came from; null when the request fails.
        /// </summary>
        public async Task<OnlineResDetailDto> RefDetail(string detailUrl)
        {
            var result = await GlobalInfo.Web.PostAsync<WebResult<OnlineResDetailDto>>(detailUrl, null, true);
            if (result == null || !result.IsOk || result.data == null)
                return null;
            result.data.OnlineDetailReq = new OnlineDetailReq { DetailReqUrl = detailUrl };
            return result.data;
        }
    }
}
