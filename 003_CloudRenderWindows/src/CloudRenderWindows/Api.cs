using System;
using System.Threading.Tasks;

namespace CloudRenderWindows
{
    public class Api
    {
        
        public static async Task<bool> OssMark(long taskId, string aliState, string url)
        {
            // The property names ossMark and taskId become the JSON field names the server reads.
            var data = new { ossMark = aliState, taskId = taskId };
            var task = Ioc.Default.RenderAsyncEx<RalriLia.Shared.Model.Render3xResultDto>(url, data, SDKApiUrlType.Default);
            var rtn = false;
            // A null reply counts as failure, so callers only get true when the server sets
            // ApiResult.
            var result = await task;
            if (result != null)
            {
                rtn = result.ApiResult;
            }
            return rtn;
        }
       
    }
}
