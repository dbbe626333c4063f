/*
 * Sends inspiration-library requests (bind check, class delete, item delete, batch move) over
 * HTTP, choosing the enterprise or personal endpoint from LY.IS_COM on every call. Each method
 * posts through QHttp.Instance; all but CheckBind return the WebResult unchecked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using LocalManagement.Interfaces;
using LocalManagement.ViewModels;
using PelneZa;
using PelneZa.UI;
using MImageWaterfallView.Interfaces;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace LocalManagement.Apis.Inspiration
{
    public partial class InspirationApi : IInspirationApi
    {
        public async Task<bool> CheckBind()
        {
            string url = LY.IS_COM ? UrlInspirationEnterprise.CheckBind : UrlInspiration.CheckBind;
            var resResult = await QHttp.Instance.PostAsync<WebResult<Dictionary<string, string>>>(url);

            // A value is read only when the code is 200 and "is_bind" is present; a 200 without
            // that key returns false with no notice.
            if (resResult.code == 200)
            {
                if (resResult.data.ContainsKey("is_bind"))
                {
                    var isBind = resResult.data["is_bind"].ToBool();
                    return isBind;
                }
            }
            else
            {
                // Failure shows the server message and also returns false, so callers cannot tell
                // an error from "not bound".
                UI.Notice(resResult.msg);
            }

            return false;
        }

        public async Task<WebResult> DelClass(int classId)
        {
            string url = LY.IS_COM ? UrlInspirationEnterprise.DelClass : UrlInspiration.DelClass;
            var res = await QHttp.Instance.PostAsync<WebResult>(url, new
            {
                class_id = classId,
            });

            // The code is not checked here; callers must inspect it.
            return res;
        }

        public async Task<WebResult> DelRes(int[] inspirationIds)
        {
            string url = LY.IS_COM ? UrlInspirationEnterprise.DelRes : UrlInspiration.DelRes;
            var res = await QHttp.Instance.PostAsync<WebResult>(url, new
            {
                inspira_ids = inspirationIds.Join(),
            });

            return res;
        }

        public async Task<WebResult> BatchSetRes(int[] inspirationIds, int id)
        {
            string url = LY.IS_COM ? UrlInspirationEnterprise.BatchSetRes : UrlInspiration.BatchSetRes;
            var res = await QHttp.Instance.PostAsync<WebResult>(url, new
            {
                inspira_ids = inspirationIds.Join(),
                inspira_class_id = id,
            });

            return res;
        }
    }
}
