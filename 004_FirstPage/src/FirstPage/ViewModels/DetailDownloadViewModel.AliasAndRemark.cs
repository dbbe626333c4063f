/*
 * Lets the user change a resource's alias or remark. Each method first checks that the resource
 * exists and that its type allows downloading. If so, it posts the change to the aria update
 * endpoint, keyed by LLID, and on an OK reply stores it in OnlineResDetailInfo. Otherwise the
 * bound property is reset from OnlineResDetailInfo.
 */
using Caliburn.Micro;
using FirstPage.Model;
using PelneZa;
using PelneZa.Enums;
using System;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        public async void ResNameAliasUpdate(string str)
        {
            CommonResInfo cri = new CommonResInfo();
            cri.SetDownloadDescriptionServerType((int)this.ResType);
            cri.SetDownloadDescriptionRes(OnlineResDetailInfo);
            // Both conditions must hold before anything is sent; otherwise the shown alias falls
            // back to the stored one.
            if (cri.CheckIsExist(true) && ResType.IsContain(OperateType.Download, false))
            {
                var res = await LDKSocket.Request.Post("api/aria/update", new { gid = this.LLID, resNameAlias = str });
                if (res != null && ((WebResult<object>)res).IsOk)
                {
                    OnlineResDetailInfo.res_name_alias = str;
                    ResNameAlias = str;
                }
                // Returning here skips the fallback, so a failed request leaves ResNameAlias
                // unchanged.
                return;
            }
            ResNameAlias = OnlineResDetailInfo.res_name_alias;
        }
        public async void RemarkUpdate(string remark)
        {
            CommonResInfo cri = new CommonResInfo();
            cri.SetDownloadDescriptionServerType((int)this.ResType);
            cri.SetDownloadDescriptionRes(OnlineResDetailInfo);
            if (cri.CheckIsExist(true))
            {
                if (ResType.IsContain(OperateType.Download, false))
                {
                    var res = await LDKSocket.Request.Post("api/aria/update", new { gid = this.LLID, remark = remark });
                    if (res != null)
                    {
                        if (((WebResult<object>)res).IsOk)
                        {
                            // Only the stored remark changes here; the Remark property keeps
                            // whatever the view already holds.
                            OnlineResDetailInfo.remark = remark;
                        }
                    }
                    return;
                }
            }
            // Reached when the resource is missing or not a download type, so the view's remark is
            // restored from the stored value.
            this.Remark = OnlineResDetailInfo.remark;
        }
    }
}
