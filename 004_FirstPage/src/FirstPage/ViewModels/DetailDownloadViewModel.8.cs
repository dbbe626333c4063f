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
        /// <summary>
        /// Two branches: a resource already held (in the local list or the id map) gets its online
        /// detail record; any other id gets price and payment data and is marked not downloaded.
        /// </summary>
        private async void LoadInfo()
        {
            var llr = GalnotraBase.GetLLB(false).FirstOrDefault(f => f.downloadid == LLID);
            if (llr != null || LleUtil.idStrLst.ContainsKey(LLID.ToString()))
            {
                IsUnDownload = false;
                _isOnline = true;
                RalriLia.Shared.UserInfoUtil.IsLogin();

                // A null result ends loading silently; a result that is not OK shows its message
                // and also stops, so the fields below keep their earlier values.
                var result = await GalnotraBase.Api.PostAsync<WebResult<RownloadDetailResInfo>>(ResUrl.detailResInfo, new { id = LLID }, true);
                if (result == null)
                {
                    return;
                }

                if (!result.IsOk)
                {
                    GalnotraBase.Notify.ShowError(result.msg);
                    return;
                }

                _detailInfo = result.data;

                ResNameAlias = _detailInfo.res_name_alias;

                Stars = _detailInfo.star_level;

                // TagLst is replaced only when tags are present, so an empty tag list leaves the
                // previous collection in place.
                if (!string.IsNullOrEmpty(_detailInfo.tagname_list))
                {
                    TagLst = new ObservableCollection<string>(_detailInfo.tagname_list.Split(','));
                }

                Remark = _detailInfo.remark;

                ClassInfo = string.Concat("", _detailInfo.class_name);

                // An empty style falls back to the fixed default label.
                if (string.IsNullOrEmpty(_detailInfo.res_style))
                {
                    StyleInfo = "三维";
                }
                else
                {
                    StyleInfo = _detailInfo.res_style;
                }

                StrRenderInfo = FirstPage.Model.utilExtens.GetNaValue(_detailInfo.res_type, _detailInfo.renderer_version);

                ResDetailInfo = string.Join('、', _detailInfo.res_detail);//数据分组

                // The id map is consulted only when no local record matched, which the branch
                // condition guarantees holds this id.
                string idasString = llr == null ? LleUtil.idStrLst[LLID.ToString()] : llr.llpath;

                OnlineResDetailInfo.SetResType(3);
                OnlineResDetailInfo.SetResPath(idasString);
                OnlineResDetailInfo.SetTags(_detailInfo.tagname_list);

                LoadPreview(idasString);
            }
            else
            {
                IsUnDownload = true;

                var info = await GalnotraBase.DownloadApi.Detail(LLID.ToString());
                if (info == null)
                {
                    return;
                }

                InfoDto = info;

                // Any nonzero audit_secure_id shows payment, but only a positive one gets the
                // unit-price label.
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

                StrRenderInfo = FirstPage.Model.utilExtens.GetNaValue(ResType, InfoDto.renderer_version);

                // The first payment type becomes the selection; an empty list yields null.
                if (InfoDto.types != null)
                {
                    CurrentPayType = InfoDto.types.FirstOrDefault();
                }
            }
        }

        public async void InitFilePath(string resPath)
        {
            string id = LLID.AsRltStr();

            if (RalriLia.Shared.UserInfoUtil.IsLogin())
            {
                if (!RalriLia.Shared.UserInfoUtil.HasUserPath())
                {
                    return;
                }

                FilePaht = Path.Combine(RalriLia.Shared.UserInfoUtil.UserBasePath(), RalriLia.Shared.UserInfoUtil.userData.UserName, "resource", id);
            }
            else
            {
                // Without login the path reuses the drive letter of resPath, e.g. "D:\..." gives
                // "D:\" plus user id, "resource" and id joined with no separators; resPath must be
                // non-empty.
                FilePaht = string.Concat(resPath.Substring(0, 1), ":\\", RalriLia.Shared.UserInfoUtil.userData.UserId, "resource", id);
            }

            // Old entries are cleared before the new folder is listed.
            FileItems.Clear();

            await PelneZa.NasUtil.Execute<Task>(LoadFileItemsAsync);
        }
    }
}
