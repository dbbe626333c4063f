using System;
using System.Net.Http;
using PelneZa;
using CloudRenderWindows.Transfer;
using System.Threading.Tasks;

namespace CloudRenderWindows
{
    public class Api
    {
        
        public static async Task<bool> OssMark(long taskId, string aliState, string url)
        {
            // The property names ossMark and taskId become the JSON field names the server reads.
            var data = new { ossMark = aliState, taskId = taskId };
            var task = GlobalInfo.Web.RenderAsyncEx<RalriLia.Shared.Model.Render3xResultDto>(url, data, HttpMethod.Post);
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
       

        /// <summary>
        /// Stand-in for the scene-transfer credential service (its address and reply are unknown): it
        /// returns empty credentials, so UniSceneTransfer downloads nothing.
        /// </summary>
        public static Task<TransferCredentials> AutoUniSceneTransferData(TransferDataPayload payload)
        {
            return Task.FromResult(new TransferCredentials());
        }
    }
}
