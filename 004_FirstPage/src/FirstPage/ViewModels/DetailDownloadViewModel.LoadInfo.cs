/*
 * Fills the detail screen for the resource with id LLID along one of two paths. If a matching
 * entry exists in GalnotraBase.GetLLB(false), or LLID's string is a key in LleUtil.idStrLst, it
 * fetches detail info over the web, copies it into bindable properties and OnlineResDetailInfo,
 * then calls InitFilePath, which sets a folder and reloads FileItems through LoadData. Otherwise
 * it requests download info and sets the price, VIP and pay-type state. Both methods are async
 * void, so callers cannot await them or catch their exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using FirstPage.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Models.DataBase;

namespace FirstPage.ViewModels
{
    public partial class DetailDownloadViewModel : Screen
    {
        private async void LoadInfo()
        {
            var llr = GalnotraBase.GetLLB(false).FirstOrDefault(f => f.LLID == LLID);
            // A key in idStrLst is enough on its own, which is why the path lookup below reads
            // that dictionary when llr is null.
            if (llr != null || LleUtil.idStrLst.ContainsKey(LLID.ToString()))
            {
                IsUnDownload = false;
                _isOnline = true;
                GlobalInfo.Tip.EnsureLogin();

                var result = await GlobalInfo.Web.PostAsync<WebResult<RownloadDetailResInfo>>(ResUrl.detailResInfo, new { id = LLID }, true);
                // A null result ends the method without a tip and leaves earlier property values
                // in place.
                if (result == null)
                {
                    return;
                }

                if (!result.IsOk)
                {
                    GlobalInfo.Tip.ShowCenterTip(result.msg);
                    return;
                }

                downloadDetailResInfo = result.data;

                ResNameAlias = downloadDetailResInfo.res_name_alias;

                Stars = downloadDetailResInfo.star_level;

                // TagLst is replaced only when tags exist, for example "a,b" gives two tags;
                // otherwise the previous list stays.
                if (!string.IsNullOrEmpty(downloadDetailResInfo.tagname_list))
                {
                    TagLst = new ObservableCollection<string>(downloadDetailResInfo.tagname_list.Split(','));
                }

                Remark = downloadDetailResInfo.remark;

                // Concat turns a null class_name into an empty string.
                ClassInfo = string.Concat("", downloadDetailResInfo.class_name);

                if (string.IsNullOrEmpty(downloadDetailResInfo.res_style))
                {
                    StyleInfo = "三维";
                }
                else
                {
                    StyleInfo = downloadDetailResInfo.res_style;
                }

                StrRenderInfo = CommonStaticProperty.GetRenderInfo(downloadDetailResInfo.res_type, downloadDetailResInfo.renderer_version);

                // For example, res_detail ["A","B"] becomes "A、B".
                ResDetailInfo = string.Join("、", downloadDetailResInfo.res_detail);//数据分组

                string idasString = llr == null ? LleUtil.idStrLst[LLID.ToString()] : llr.StorePath;

                OnlineResDetailInfo.ResType = (DataType)3;
                OnlineResDetailInfo.ResPath = idasString;
                OnlineResDetailInfo.tagname_list = downloadDetailResInfo.tagname_list;

                InitFilePath(idasString);
            }
            else
            {
                IsUnDownload = true;

                var info = await LykApi.GetDownloadApi().GetDownloadInfo(LLID.ToString());
                if (info == null)
                {
                    return;
                }

                InfoDto = info;

                // Any nonzero id shows the pay area, but the price text below needs a value above
                // zero, so a negative id shows the pay area with the no-quote text.
                BlnShowPay = InfoDto.audit_secure_id != 0;

                StrDownloadPrice = InfoDto.audit_secure_id > 0 ? "权限单价 " : "权限价格 暂无报价";

                if (InfoDto.is_vip)
                {
                    StrVipInfo = "在线轻体验（会员）";
                }
                else
                {
                    StrVipInfo = "在线体验（购买后可用）";
                }

                StrRenderInfo = CommonStaticProperty.GetRenderInfo(ResType, InfoDto.renderer_version);

                if (InfoDto.types != null)
                {
                    // Gives null when types is empty.
                    CurrentPayType = InfoDto.types.FirstOrDefault();
                }
            }
        }

        public async void InitFilePath(string resPath)
        {
            string id = LLID.ToString();

            if (GlobalInfo.UserInfo != null && GlobalInfo.UserInfo.IsLogin)
            {
                // Returning here skips FileItems.Clear, so the old list stays.
                if (string.IsNullOrEmpty(GlobalData.DefaultDownloadPath))
                {
                    return;
                }

                FilePaht = Path.Combine(GlobalData.DefaultDownloadPath, GlobalInfo.UserInfo.user_name, "resource", id);
            }
            else
            {
                // Only the drive letter of resPath is used, so resPath must be non-empty; Concat
                // adds no separators, so "D:\x", userId 7 and id 42 give "D:\7resource42".
                FilePaht = string.Concat(resPath.Substring(0, 1), ":\\", GlobalInfo.UserInfo?.userId, "resource", id);
            }

            // Cleared first so LoadData does not append to the old items.
            FileItems.Clear();

            // Filled on the UI thread: both lists are bound.
            await LoadData();
        }
    }
}
