/*
 * Sends inspiration tag and resource requests to the server, using the enterprise endpoint when
 * the logged-in user is an admin and the regular one otherwise. Each method reads the login
 * permission again on every call, then posts through the shared RequestHelper instance and returns
 * its WebResult.
 */
using System;
using System.Collections.Generic;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using ReadyDll;
using ReadyDll.LoginNew;
using ReadyDll.ModelNew;
using System.Threading.Tasks;

namespace LocalManagement.Apis.Inspiration
{
    public partial class InspirationApi : IInspirationApi
    {
        public async Task<WebResult> RequestDel(int id)
        { 
            string url;
            // The admin flag is checked per call, so a change of login between calls switches
            // which endpoint set the next request uses.
            if (LoginCheck.GetInfo().Permission.IsAdmin)
            {
                url = UrlInspirationEnterprise.DelTag;
            }
            else
            {
                url = UrlInspiration.DelTag;
            }
            var res = await RequestHelper.Instance.PostAsync<WebResult>(url, new ClassIdParams<int>(id), true);
            return res;
        }

        public async Task<WebResult> EditInspirationAtt(InspirationAddInfo addInfo)
        {
            // The regular URL is the default and is replaced only for admins, which picks the same
            // endpoints as the if/else used by the other methods.
            var url = UrlInspiration.EditRes;
            if (LoginCheck.GetInfo().Permission.IsAdmin)
            {
                url = UrlInspirationEnterprise.EditRes;
            }
            // The request body is the dictionary built from addInfo, not the object itself.
            var param = addInfo.GetNotEmptyParamDictionary();
            var res = await RequestHelper.Instance.PostAsync<WebResult>(url, param, true);
            return res;
        }

        public async Task<WebResult> RequestEdit(int id, string newName)
        {
            string url;
            if (LoginCheck.GetInfo().Permission.IsAdmin)
            {
                url = UrlInspirationEnterprise.EditTag;
            }
            else
            {
                url = UrlInspiration.EditTag;
            }
            var res = await RequestHelper.Instance.PostAsync<WebResult>(url, new IdNameRequest<int, string>(id, newName), true);
            return res;
        }

        public async Task<List<LocalClassifyInfo>> RequestClassList()
        { 
            string url;
            if (LoginCheck.GetInfo().Permission.IsAdmin)
            {
                url = UrlInspirationEnterprise.ClassList;
            }
            else
            {
                url = UrlInspiration.ClassList;
            }
            // No body is sent, since the list request has no parameters.
            var res = await RequestHelper.Instance.PostAsync<WebResult<List<LocalClassifyInfo>>>(url, null, true);
            // A null response or null data gives an empty list, so callers never receive null.
            return res?.data ?? new List<LocalClassifyInfo>();
        }
    }
}
