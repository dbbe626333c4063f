using System.Collections.Generic;
using System.Threading.Tasks;
using LocalManagement.Models.Api;
using Newtonsoft.Json.Linq;
using PelneZa;

namespace LocalManagement.Apis.MyAdd;

public partial class EnterpriseMyAddApi
{
    /// <summary>
    /// The public properties of a parameter object as a name/value dictionary that can take more keys.
    /// </summary>
    private static Dictionary<string, object> GetJsonParaDict(object param)
    {
        return JObject.FromObject(param).ToObject<Dictionary<string, object>>();
    }

    /// <summary>
    /// Asks the server for the OSS upload of a resource file (isResFile) or of a cover image; the
    /// reply says whether to upload and where.
    /// </summary>
    private static async Task<GetCoverApiInfo> GetOssUrlAsync(object param, bool isResFile = true)
    {
        var url = isResFile ? UrlMyAddEnterprise.GetResFileOss : UrlMyAddEnterprise.GetCoverOss;
        return (await GlobalInfo.Web.PostJsonAsync<WebResult<GetCoverApiInfo>>(url, param))?.data;
    }
}
