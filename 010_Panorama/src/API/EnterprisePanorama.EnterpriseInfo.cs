/*
 * Wraps the enterprise-management endpoints: each method packs its arguments into an anonymous
 * object and posts it through Client.PostAsync to an address taken from URL, returning the
 * WebResult as received. The methods share only Client and URL, and no call depends on another
 * having run first. Id lists are flattened into comma-separated strings before sending.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PelneZa;
using Panorama.Models;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        /// <summary>
        /// 获取企业列表
        /// </summary>
        /// <param name="page"></param>
        /// <param name="limit"></param>
        /// <param name="companyname">企业名称(查询条件)</param>
        /// <returns></returns>
        public async Task<WebResult> GetEntPage(int page, int limit,string companyname = null)
        {
            // Property names come from the parameter names, so the request fields are page, limit
            // and companyname, with companyname passed through even when left at its null default.
            var para = new
            {
                page,
                limit,
                companyname
            };
            return await Client.PostAsync(URL.GetEntPage, para);
        }
        /// <summary>
        /// 复制企业
        /// </summary>
        /// <param name="id">企业ID</param>
        /// <param name="name">新企业名称</param>
        /// <param name="copytype">复制类型、1部分 2所有</param>
        /// <param name="companyid">新企业ID（有表示插入已存在企业，无表示创建一个新企业）</param>
        /// <returns></returns>
        public async Task<WebResult> CopyEnterprise(int id, string name, int copytype, int? companyid = null)
        {
            // With copytype 0 the request leaves out the companyid field altogether; any other
            // value, including 1 or 2, takes the branch below and always includes companyid, even
            // when it is null.
            if (copytype == 0)
            {
                var basePara = new
                {
                    id,
                    name,
                    copytype
                };
                return await Client.PostAsync(URL.CopyEnterprise, basePara);
            }
            var para = new
            {
                id,
                name,
                copytype,
                companyid
            };
            return await Client.PostAsync(URL.CopyEnterprise, para);
        }

        /// <summary>
        /// 企业详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<WebResult> GetEnterpriseInfo(int id)
        {
            var para = new
            {
                id
            };
            return await Client.PostAsync(URL.GetEnterpriseInfo, para);
        }
        /// <summary>
        /// 修改企业  只需要传企业名称即可
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public async Task<WebResult> EditEnterprise(HistoryImg img)
        {
            // Only id and name are read from the HistoryImg, and name is sent under the field
            // companyname.
            var para = new
            {
                id=img.id,
                companyname = img.name
            };
            return await Client.PostAsync(URL.EditEnterprise, para);
        }
        /// <summary>
        /// 批量删除企业
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public async Task<WebResult> DelEnterpriseInfo(List<int> ids)
        {
            // The ids go as one joined string, so [3, 7, 9] is sent as "3,7,9".
            var para = new
            {
                ids = string.Join(",",ids)
            };
            return await Client.PostAsync(URL.DelEnterpriseInfo, para);
        }

        /// <summary>
        /// 批量发布/取消企业信息
        /// </summary>
        /// <param name="ids">企业id集合</param>
        /// <param name="publishofficial">公众号发布: 0不发布 1发布</param>
        /// <param name="publishprivate">私域发布: 0不发布 1发布</param>
        /// <param name="displayphone">企业信息详情页显示销售name和手机: 0不显示 1显示</param>
        /// <returns></returns>
        public async Task<WebResult> ReleaseEnterprise(List<int> ids, bool? publishofficial, bool? publishprivate, bool? displayphone)
        {
            // The three nullable flags are passed as given, and the request goes to the
            // EditEnterpriseBatch address, not a release-specific one.
            var para = new
            {
                ids = string.Join(",", ids),
                publishofficial,
                publishprivate,
                displayphone
            };
            return await Client.PostAsync(URL.EditEnterpriseBatch, para);
        }

    }
}
