/*
 * Loads server data into view-model state: enterprise members for both company selectors, the
 * render line list, and per-key bucket/port line info for the 3x render view. Each method awaits
 * one POST through GlobalInfo.Web. The member load still fills its selectors when the call fails,
 * while the other two methods leave their targets unchanged on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalriLia.Shared;
using RalriLia.Shared.Render;
using Caliburn.Micro;
using PelneZa;
using System.Runtime.CompilerServices;
using RalriLia.Shared.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;
using CloudRenderWindows.Model;

namespace CloudRenderWindows.ViewModels
{
    public partial class MainViewModel : Screen, IApp
    {
        /// <summary>
        /// 获取企业全用户
        /// </summary>
        /// <returns></returns>
        public async Task Get3xCompanyMemberAsync()
        {
            // Non-enterprise users make no request and get both company selectors collapsed.
            if (GlobalInfo.IsEnterprise)
            {
                List<Member> memlist = new List<Member>();
                var param = new
                {
                    token = GlobalInfo.UserToken
                };
                WebResult<List<Member>> webResult = await GlobalInfo.Web.PostAsync<WebResult<List<Member>>>(EnterpriceUrl.EnterpriceAllMemberUrl, param);
                if (webResult != null && webResult.IsOk)
                {
                    memlist = new List<Member>(webResult.data);
                    // A user_id 0 entry is put at index 0 on success and failure alike, so the
                    // list is never empty and the fallback at 59 picks this entry.
                    memlist.Insert(0, new Member { user_id = 0, real_name = "云渲染专员" });
                }
                else
                {
                    memlist = new List<Member>();
                    memlist.Insert(0, new Member { user_id = 0, real_name = "云渲染专员" });
                }

                this.VisCompany = Visibility.Visible;

                this.VisCompany3x = Visibility.Visible;
                // Both collections are built from the same list, so they share the same Member
                // instances.
                this.CompanyMemberLst = new ObservableCollection<Member>(memlist);
                this.CompanyMemberLst3x = new ObservableCollection<Member>(memlist);

                // The match is by string, e.g. user_id 42 matches UserId "42"; a null UserInfo
                // would throw here.
                Member currentMember = this.CompanyMemberLst.FirstOrDefault(m => m.user_id.ToString() == GlobalInfo.UserInfo.UserId);
                if (currentMember != null)
                {
                    this.CurrentCompanyMember = currentMember;
                    this.CurrentCompanyMember3x = currentMember;
                }
                else
                {
                    this.CurrentCompanyMember = this.CompanyMemberLst.FirstOrDefault();
                    this.CurrentCompanyMember3x = this.CompanyMemberLst.FirstOrDefault();
                }
            }
            else
            {
                this.VisCompany = Visibility.Collapsed;
                this.VisCompany3x = Visibility.Collapsed;
            }
        }
        public async Task SetRenderLineInfo()
        {
            // A null body is posted; RenderLines keeps its previous value if the result is null or
            // not OK.
            WebResult<List<RenderLineResult>> webResult = await GlobalInfo.Web.PostAsync<WebResult<List<RenderLineResult>>>(RenderUrl.RenderLineInfo, null);

            if (webResult != null && webResult.IsOk)
            {
                this.RenderLines = new ObservableCollection<RenderLineResult>(webResult.data);
            }
        }

        public async Task GetLineInfo()
        {
            var param = new
            {
                type_evnt = 2
            };
            var corp_res = await GlobalInfo.Web.RenderGetResponseAsync<Render3xResultDto<Dictionary<string, BucketPortInfo>>>(Render3xUrl.GetLineUrl, param);
            if (corp_res != null && corp_res.ApiResult)
            {
                // The result goes to the shared Render3xViewModel instance, not to this view
                // model.
                Render3xViewModel.Instance.LineInfo = corp_res.Data;
            }
        }
    }
}
