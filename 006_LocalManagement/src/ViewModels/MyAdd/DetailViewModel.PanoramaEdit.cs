/*
 * Removes a tag from a resource and opens or copies its panorama links. Tag removal pushes the
 * shortened tag list to the cloud first. Only after that succeeds does it update both in-memory
 * copies, then the local database when the resource has a local source file, and finally the
 * visible tag list. The panorama actions fetch the current resource's panorama detail and use its
 * edit or share URL.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class DetailViewModel : ScreenEx
    {
        #region 标签处理

        public async void DelTag(TagNode tag)
        {
            if (ResInfo == null)
            {
                return;
            }
            if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.Modify, true))
            {
                return;
            }
            // The list is rebuilt by name, so every item with the deleted tag's name is dropped;
            // deleting B from A, B, C merges only A and C.
            string newTagNameList = TagNode.MergeTagName(TagItems.Where(e => e.Name != tag.Name).Select(e => e.Name));

            SyncParamInfo syncParam = new SyncParamInfo();
            syncParam.LocalResId = ResApiInfo.local_res_id;
            syncParam.TagNameList = newTagNameList;
            var result = await SyncResUtil.PushResBaseInfoToCloud(syncParam);
            // On a failed cloud push nothing local is changed and the tag stays in TagItems.
            if (!result)
            {
                GlobalInfo.Tip.ShowCenterTip(string.Concat(ResourceStrings.ResourceLookup.GetResource(42628), tag.Name, ResourceStrings.ResourceLookup.GetResource(42642)));
                return;
            }
            ResApiInfo.tagname_list = newTagNameList;
            ResInfo.ResApiInfo.tagname_list = newTagNameList;

            if (ResInfo.IsLocalResAndHaveSourceFile())
            {
                //修改资源本地tag
                ResInfo.ResDetailInfo.TagNameList = newTagNameList;
                var failedList = await MyAddDbUtil.ModifyRes(new ThingInfo[] { ResInfo });
                // A local save failure only shows a tip; the cloud and in-memory lists already
                // hold the new value and the tag is still removed below.
                if (failedList.Any())
                {
                    GlobalInfo.Tip.ShowCenterTip(string.Concat(ResourceStrings.ResourceLookup.GetResource(42628), tag.Name, ResourceStrings.ResourceLookup.GetResource(42668)));
                }
            }
            TagItems.Remove(tag);
        }
        #endregion

        public async void EditPanorama()
        {
            if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.Modify, true))
            {
                return;
            }
            PanoramaDetailApiInfo detail = await GetPanoramaDetailAsync(ResInfo);
            // If the detail is null, a null URL is passed, and the tip below is shown either way.
            GlobalCache.OpenBrowserUrl(detail?.edit_url);
            GlobalInfo.Tip.ShowCenterTip(Properties.Resources.EditPanoramaTip);
        }

        /// <summary>
        /// 复制全景链接
        /// </summary>
        public async void CopyPanoramaLink()
        {
            PanoramaDetailApiInfo detail = await GetPanoramaDetailAsync(ResInfo);
            string url = detail?.share_url;

            // Without a share URL, nothing is copied and no message is shown.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            try
            {
                System.Windows.Clipboard.SetText(url);
                ShowSnackMsg("链接已复制");
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // The clipboard is held by another program: nothing is copied.
            }
        }
    }
}
