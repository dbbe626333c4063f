/*
 * Exposes the enterprise endpoints as static calls. Each one posts through the shared
 * GlobalInfo.Web client to an address from EnterpriseUrl and unwraps the WebResult envelope. A
 * status code of 200 counts as success. The methods differ in how they handle any other code:
 * return the whole envelope, return an empty list, return false, or log and still return the data.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO.Pipes;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using PelneZa.Models.Setting;
using Newtonsoft.Json;

namespace PelneZa
{
    public abstract class EnterpriseApi
    {
        /// <summary>
        ///     获取用户所在的企业
        /// </summary>
        /// <returns></returns>
        public static async Task<WebResult<CompanyInfo>> GetCompanyInfoAsync()
        {
            // Sends a null body and returns the full envelope, so the caller has to check Code
            // itself.
            return await GlobalInfo.Web.PostAsync<WebResult<CompanyInfo>>(EnterpriseUrl.UserCompany, null);
        }

        public static async Task<List<NasInfo>> GetNasGroupListAsync()
        {
            WebResult<List<NasInfo>> res = await GlobalInfo.Web.PostAsync<WebResult<List<NasInfo>>>(EnterpriseUrl.GetNasGroup, null);
            // On any non-200 code this returns an empty list instead of Data, so callers can
            // iterate without a separate failure check. On 200 it returns Data as it came.
            if (res.Code != 200)
            {
                return new List<NasInfo>(0);
            }
            return res.Data;
            
        }
        /// <summary>
        /// 编辑企业网盘制定分组
        /// </summary>
        /// <param name="nasInfo"></param>
        /// <returns></returns>
        public static async Task<bool> EditNasInfoAsync(NasInfo nasInfo)
        {
            // This envelope carries only a status, and that status is reduced to true exactly when
            // Code is 200.
            var res =await GlobalInfo.Web.PostAsync<WebResult>(EnterpriseUrl.EditNasGroup, nasInfo);
            return res.Code == 200;
        }
        
        /// <summary>
        /// 企业用户权限
        /// </summary>
        /// <returns></returns>
        public static async Task<CompanyPermission> GetPermissionAsync()
        {
            WebResult<CompanyPermission> res =await  GlobalInfo.Web.PostAsync<WebResult<CompanyPermission>>(EnterpriseUrl.Permission, null);
            // A failure is only logged, with the method name and the server message. Execution
            // then goes on and returns Data whatever the code was.
            if (res.Code != 200)
            {
                GlobalInfo.Log.Error($"{nameof(GetPermissionAsync)}-> {res.Message}");
            }

            return res.Data;
        }

        /// <summary>
        /// 获取企业资源数据
        /// </summary>
        /// <returns></returns>
        public static async Task<WebResult> GetAssetData()
        {
            return await GlobalInfo.Web.PostAsync<WebResult>(EnterpriseUrl.CompanyAsset, null);
        }
    }
}
