/*
 * Part of the detail view model that drives the current resource's detail actions. It joins the
 * selected tags, style, classification and star rating into one summary string, and maps the
 * resource's cloud status onto three upload and download button flags. The online image search
 * goes through the data type's content panel to reach its image view model. The add-resource
 * action goes through Refresh, which opens the type's local page first when no content panel
 * exists and then shows the add window.
 */
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.Views.V2.Root.ImageListContent;
using Microsoft.Win32;
using System;
using System.Linq;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.ViewModels.MyAdd;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    public partial class DetailViewModel : PelneZa.ScreenEx
    {
        #region 生成素材概述

        private void BuildResInfoSummary()
        {
            // Tag names come first, then style, classification and star, and any part that is
            // missing is skipped. For example, tags A and B with style S give "A | B | S". If
            // nothing is selected, the summary is empty.
            var list = TagItems.Select(t => t.Name).ToList();
            if (SelStyle != null)
            { list.Add(SelStyle.Name); }
            if (!String.IsNullOrEmpty(SelClassifyName))
            { list.Add(SelClassifyName); }
            if (SelStarItem != null)
            { list.Add(SelStarItem.Name); }
            ResInfoSummary = String.Join(" | ", list);
        }

        #endregion

        #region  当前素材的云端状态

        /// <summary>
        /// 获取当前素材的云端状态
        /// </summary>
        public void GetResCloudStatus()
        {
            // All flags are cleared first, so a status not handled by the switch leaves every
            // button hidden.
            IsShowUploadCloudButton = false;
            IsShowCloudDownButton = false;
            IsShowUploadCloudAgainButton = false;
            ResCloudStatus resCloudStatus = ResInfo.ResCloudStatus;
            switch (resCloudStatus)
            {
                case ResCloudStatus.FileExistButNotUpload:
                    IsShowUploadCloudButton = true;
                    break;
                // The file exists locally and in the cloud, so both download and re-upload are
                // offered.
                case ResCloudStatus.FileExistAndUploaded:
                    IsShowUploadCloudButton = false;
                    IsShowCloudDownButton = true;
                    IsShowUploadCloudAgainButton = true;
                    break;
                // Only the cloud copy exists, so download is offered but upload is not.
                case ResCloudStatus.FileNotExistButUploaded:
                    IsShowUploadCloudButton = false;
                    IsShowCloudDownButton = true;
                    break;
            }
        }

        #endregion

        #region 设置当前素材为常用

        /// <summary>
        /// 设置当前素材为常用
        /// </summary>
        public void SetResAsOftenUse()
        {
            // This only starts HandleLargeAsync and does not wait for it to finish.
            HandleLargeAsync();
        }

        #endregion

        #region 去添加素材

        /// <summary>
        /// 去添加素材
        /// </summary>
        public void GotoAddRes()
        {
            Refresh();
        }

        #endregion

        #region 在线搜素当前素材

        /// <summary>
        /// 在线搜素当前素材
        /// </summary>
        public void GoToOnlineSearchImage()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailPicture1);
            // If the panel, its list content or its image view model is missing, the method
            // returns without searching.
            if (!(GlobalCache.GetDataTypeContentPanel(ResInfo.DataType) is DataTypeContent dataTypeContentViewModel))
            {
                return;
            }
            ImageListContentViewModel contentViewModel = dataTypeContentViewModel.ImageListContent;
            if (contentViewModel is null)
            {
                return;
            }
            ImageViewModel viewModel = contentViewModel.ImageViewModel;
            if (viewModel == null)
            {
                return;
            }
            // If no image is selected, a null path is passed.
            viewModel.GotoOnlinePageSearchImage(SelImageItem?.ImageRelativePath);
        }

        #endregion

        /// <summary>
        /// Because this is async void, callers such as GotoAddRes cannot await it or catch its
        /// exceptions.
        /// </summary>
        public async void Refresh()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.DetailInfo1);

            // When the type has no content panel, its local page is opened first. The add flow
            // opens in both cases.
            if (GlobalCache.GetDataTypeContentPanel(ResInfo.DataType) == null)
            {
                GlobalInfo.Service.Invoke("SetLocalPageType", ResInfo.DataType, LocalPageType.详情页, null, null);
                // The 500 ms wait runs only after switching to the local page, before the add
                // window is shown.
                await Task.Delay(500);
            }

            await AddMainViewModel.Show(ResInfo.DataType);
        }
    }
}
