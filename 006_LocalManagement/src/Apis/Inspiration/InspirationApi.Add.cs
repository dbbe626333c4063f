/*
 * Sends inspiration-library write requests (adding groups, resources and tags, and bulk-editing
 * resources) to a remote service. Each method picks its endpoint from the
 * UserConfigureHelper.IsEnterpriseNasConfigure flag, builds a parameter object and posts it
 * through MyHttpHelper.Software.PostAsync, returning the parsed WebResult. The flag is read on
 * every call, so a configuration change applies to the next request.
 */
using creeper_api;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Enums;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace LocalManagement.Apis.Inspiration
{
    public partial class InspirationApi : IInspirationApi
    {
        /// <summary>
        /// 添加分组
        /// </summary>
        /// <returns></returns>
        public async Task<WebResult<int?>> AddGroup(string name, int? classId)
        {
            string url;
            if (UserConfigureHelper.IsEnterpriseNasConfigure)
                url = UrlInspirationEnterprise.AddGroup;
            else url = UrlInspiration.AddGroup;
            var param = new
            {
                name = name
            }.GetNotEmptyParamDictionary(true);
            // parentId is added only when classId has a value, so a null classId sends just the
            // name.
            if (classId != null)
                param["parentId"] = classId;
            return await MyHttpHelper.Software.PostAsync<WebResult<int?>>(url, param);
        }

        /// <summary>
        /// 添加素材
        /// </summary>
        /// <returns></returns>
        public async Task<WebResult> AddRes(InspirationAddInfo addInfo)
        {
            string url;
            if (UserConfigureHelper.IsEnterpriseNasConfigure)
                url = UrlInspirationEnterprise.AddRes;
            else url = UrlInspiration.AddRes;
            // Every field of addInfo is converted into the request parameters here, instead of
            // being listed by hand as the other methods do.
            var param = addInfo.GetNotEmptyParamDictionary();
            return await MyHttpHelper.Software.PostAsync<WebResult>(url, param);
        }

        /// <summary>
        /// 增加标签
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<WebResult<int?>> AddTag(string name)
        {
            string url;
            if (UserConfigureHelper.IsEnterpriseNasConfigure)
                url = UrlInspirationEnterprise.AddTag;
            else url = UrlInspiration.AddTag;
            // Unlike AddGroup, the anonymous object is posted directly, without conversion to a
            // parameter dictionary.
            return await MyHttpHelper.Software.PostAsync<WebResult<int?>>(url,
                new
                {
                    name = name
                });
        }

        /// <summary>
        /// 编辑素材
        /// </summary>
        /// <param name="editType"></param>
        /// <param name="editValue"></param>
        /// <param name="thingInfos"></param>
        /// <returns></returns>
        public async Task<WebResult> Edit(InspirationEditType editType, string editValue, Models.Inspiration.InspirationInfo[] thingInfos)
        {
            string url;
            if (UserConfigureHelper.IsEnterpriseNasConfigure)
                url = UrlInspirationEnterprise.Edit;
            else url = UrlInspiration.Edit;
            return await MyHttpHelper.Software.PostAsync<WebResult>(url,
                new
                {
                    type = (int)editType,
                    value = editValue,
                    resIds = string.Join(",", thingInfos.Select(r => r.ID))
                });
        }
    }
}
