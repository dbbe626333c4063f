/*
 * Sends resource edits, upload confirmations, class deletions and local resource deletions to
 * enterprise endpoints through the shared GlobalInfo.Web.PostAsync, each building an anonymous
 * payload and passing true as the third argument. DelClass reduces the reply to a bool, while the
 * other methods return the WebResult as received.
 */
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.Apis.MyAdd
{
    public partial class EnterpriseMyAddApi : IMyAddApi
    {
        /// <summary>
        /// Only items whose ResApiInfo.ll_id is above zero are sent, so ids 5, 0 and 9 become "5,9". If none
        /// qualify, both lists go out as empty strings.
        /// </summary>
        public async Task<WebResult> BatchSetResInfo(ResEditType editType, string editValue, params ThingInfo[] thingInfos)
        {
            // The same comma-joined id list goes out twice, under thingsIds and under id, and the
            // edit type is sent as its integer value.
            var r = await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.BatchSetResInfo, new
            {
                editType = (int)editType,
                editValue = editValue,
                thingsIds = string.Join(",", thingInfos.Where(p => p.ResApiInfo.ll_id > 0).Select(p => p.ResApiInfo.ll_id)),
                id = string.Join(",", thingInfos.Where(p => p.ResApiInfo.ll_id > 0).Select(p => p.ResApiInfo.ll_id))
            }, true);
            return r;
        }
        public async Task<WebResult> UpdateMyAddTaskLocalRes(string ids)
        {
            // The ids string is sent exactly as the caller gives it, with no splitting or
            // checking.
            var r = await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.ConfirmUpload, new
            {
                ids = ids
            }, true);
            return r;
        }

        public async Task<bool> DelClass(int classId)
        {
            var r = await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.DelClass, new
            {
                classId = classId
            }, true);
            // A result counts as success only when IsOk equals true; any other value gives false.
            return r.IsOk == true;
        }

        public async Task<WebResult> DeleteMyAddLocalRes(string ids)
        {
            var r = await GlobalInfo.Web.PostAsync<WebResult>(UrlMyAddEnterprise.DeleteLocalRes, new
            {
                ids = ids
            }, true);
            return r;
        }
    }
}
