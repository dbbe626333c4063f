/*
 * Implements the panorama actions of the detail view: copying a share link, opening an edit page
 * and removing a tag. GetPanoramaDetail fetches a resource's panorama detail once and caches it on
 * the ThingInfo, so CopyPanoramaLink and EditPanorama reuse one detail object. RemoveTag first
 * pushes the reduced tag list to the cloud. Only if that succeeds does it update the in-memory
 * copies and, for local resources with a source file, the database, before dropping the tag from
 * TagItems.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using LocalManagement.Apis;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using PelneZa;
using LocalManagement.Models.Api;
using PelneZa.Enums;
using LocalManagement.Enums;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : ScreenEx
    {
        /// <summary>
        /// 复制全景链接
        /// </summary>
        public async void CopyPanoramaLink()
        {
            string url;

            // A null detail or an empty share_url ends the method with no message to the user.
            PanoramaDetailApiInfo data = await GetPanoramaDetail(this.ResInfo);

            if (data == null)
            {
                url = null;
            }
            else
            {
                url = data.share_url;
            }

            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // A clipboard failure also shows no message; the snack message appears only on
            // success.
            if (CopyText(url))
            {
                ShowSnackMsg("链接已复制");
            }
        }

        /// <summary>
        /// 复制文本到剪贴板，剪贴板被其它程序占用时返回 false
        /// </summary>
        private static bool CopyText(string text)
        {
            try
            {
                // Only COMException is caught, which is raised when another process holds the
                // clipboard; any other exception propagates.
                System.Windows.Clipboard.SetText(text);
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
        }

        /// <summary>
        /// 编辑全景
        /// </summary>
        public async void EditPanorama()
        {
            if (!PermissionUtil.IsCanOperate(this.ResInfo.DataType, OperateType.View, true))
            {
                return;
            }

            PanoramaDetailApiInfo data = await GetPanoramaDetail(this.ResInfo);

            string url;

            if (data == null)
            {
                url = null;
            }
            else
            {
                url = data.edit_url;
            }

            // When the detail fetch failed, url is null and is passed on unchanged.
            GlobalCache.OpenBrowserUrl(url, OpenBrowserType.OpenWithSignin);
        }

        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="tag"></param>
        public async void RemoveTag(TagNode tag)
        {
            if (this.ResInfo == null) return;

            if (!PermissionUtil.IsCanOperate(this.ResInfo.DataType, OperateType.View, true))
            {
                return;
            }

            // The old list is kept so a failed database update can restore the local detail's
            // TagNameList.
            string oldTagNameList = this.GetPullResApiInfo().tagname_list;

            // Tags A, B and C, with B removed, give the merged names of A and C.
            string tagNameList = TagNode.MergeTagName(this.TagItems.Where(t => t != tag).Select(t => t.Name));

            bool isSuccess = await SyncResUtil.PushResBaseInfoToCloud(new SyncParamInfo
            {
                LocalResId = this.GetPullResApiInfo().local_res_id,
                TagNameList = tagNameList
            });

            if (isSuccess)
            {
                this.GetPullResApiInfo().tagname_list = tagNameList;

                this.ResInfo.ResApiInfo.tagname_list = tagNameList;

                if (this.ResInfo.IsLocalResAndHaveSourceFile())
                {
                    ((LocalResBase)this.ResInfo.ResDetailInfo).TagNameList = tagNameList;

                    //更新数据库
                    bool isModifyFailed = (await MyAddDbUtil.ModifyRes(new ThingInfo[] { this.ResInfo })).Any();

                    if (isModifyFailed)
                    {
                        ShowSnackMsg($"标签({tag.Name})取消关联失败");

                        ((LocalResBase)this.ResInfo.ResDetailInfo).TagNameList = oldTagNameList;

                        return;
                    }
                }

                // The tag leaves the view only after every update has succeeded.
                this.TagItems.Remove(tag);
            }
            else
            {
                ShowSnackMsg($"标签({tag.Name})取消关联失败");
            }
        }

        public static async Task<PanoramaDetailApiInfo> GetPanoramaDetail(ThingInfo resInfo)
        {
            if (resInfo.PanoramaDetail is null)
            {
                var result = await PanoramaApi.GetPanoramaDetailAsync(resInfo.PanoramaUploadId);
                // A failed fetch is logged and leaves the cache null, so the next call asks the
                // API again.
                if (result.IsOk)
                {
                    resInfo.PanoramaDetail = result.data;
                }
                else
                {
                    LogUtil.Logger.Error($"异常:{result.msg}");
                }
            }
            return resInfo.PanoramaDetail;
        }
    }
}
