/*
 * Shows the images of one item in a big-picture window, steps through them, and moves to the
 * neighbouring item in the MyAdd list. The constructor stores the item and the window, then calls
 * GetResImageList. That method fills ImageItems from one of three sources, picks the selected
 * image, and shows or hides the window's arrow buttons. PreviousPicture and NextPicture wrap
 * around ImageItems. SwitchRes swaps the current item and reloads the images.
 */
using Caliburn.Micro;
using RalriLia.Shared.Render;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Views.MyAdd.Windows;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using PelneZa;
using PelneZa.ViewModels.ImagePanel;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    public class BigPictureViewModel : NotifyBase
    {
        private ThingInfo _resInfo;

        private ThingInfo resInfo
        {
            get { return _resInfo; }
            set { _resInfo = value; }
        }

        /// <summary>
        /// The window itself, read after each load to show or hide its previous/next arrow
        /// controls.
        /// </summary>
        private readonly BigPictureView CurrentModal;

        public BigPictureViewModel(ThingInfo resInfo, BigPictureView bigPictureView, LocalResImg currentImg)
        {
            this.resInfo = resInfo;
            this.CurrentModal = bigPictureView;
            ImageItems = new ObservableCollection<ImageModel>();
            // GetResImageList is async void, so the constructor returns before an online request
            // or cover download has finished.
            GetResImageList(currentImg);
        }

        private ObservableCollection<ImageModel> _imageItems;

        public ObservableCollection<ImageModel> ImageItems
        {
            get { return _imageItems; }
            set { Set(ref _imageItems, value); }
        }

        private ImageModel _selImageItem;

        public ImageModel SelImageItem
        {
            get { return _selImageItem; }
            set { Set(ref _selImageItem, value); }
        }

        private bool _isOnline;

        public bool IsOnline
        {
            get { return _isOnline; }
            set { Set(ref _isOnline, value); }
        }
        
        /// <summary>
        /// 上一图
        /// </summary>
        public void PreviousPicture()
        {
            // With nothing selected, IndexOf gives -1, which fails the test and falls through to
            // the last image; on an empty list LastOrDefault gives null.
            int index = ImageItems.IndexOf(SelImageItem);
            //当当前图片未第一张时
            if (index > 0)
            {
                SelImageItem = ImageItems[index - 1];
            }
            else
            {
                SelImageItem = ImageItems.LastOrDefault();
            }
        }
        /// <summary>
        /// 下一图
        /// </summary>
        public void NextPicture()
        {
            // With nothing selected, index -1 is below Count - 1 whenever there is at least one
            // image, so this picks ImageItems[0]. With Count 3 and index 2 it wraps to the first
            // image.
            var index = ImageItems.IndexOf(SelImageItem);
            //当当前图片不为最后一张时
            if (index < ImageItems.Count - 1)
            {
                SelImageItem = ImageItems[index + 1];
            }
            else
            {
                SelImageItem = ImageItems.FirstOrDefault();
            }
        }
        public async void GetResImageList(LocalResImg currentImg = null)
        {
            // Clearing first means a failed request or download below returns with an empty list,
            // and the arrow visibility keeps its old state.
            ImageItems.Clear();
            SelImageItem = null;
            if (resInfo is null)
            {
                return;
            }
            IsOnline = resInfo.IsOnline;
            int index = 0;
            if (resInfo.IsOnline)
            {
                // The online path ignores currentImg, so index stays 0 and the first returned
                // image is selected.
                var r = await GlobalInfo.Web.PostAsync<WebResult<ResMaxImageDetail>>(
                    ResUrl.DetailUrl + resInfo.ResApiInfo.detail_url_alias, null, true);
                if (r?.IsOk != true)
                {
                    return;
                }
                var resImages = r.data;
                foreach (var resImage in resImages.imgs)
                {
                    ImageItems.Add(new ImageModel(true, resImage.fullimg, resImage.thuimg88));
                }
            }
            else if (resInfo.IsHaveSourceFile)
            {
                //自动选中当前图
                if (currentImg != null && resInfo.ImageList.Contains(currentImg))
                {
                    // ImageItems is built from ImageList in the same order, so this index also
                    // points into ImageItems. For example, if currentImg is third in ImageList,
                    // index is 2.
                    index = resInfo.ImageList.IndexOf(currentImg);
                }

                ImageItems.AddRange(resInfo.ImageList.Select(t => new ImageModel(false, t.ImageRelativePath,
                    t.ImageRelativePath)));
            }
            else
            {
                string coverPath = resInfo.GetCoverCachePath();
                // The cover is downloaded only when no cached file exists; if the download fails,
                // the list stays empty.
                if (!File.Exists(coverPath) &&
                    !await WebDownloadUtil.DownloadImageAsync(resInfo.CoverImageUrl, coverPath))
                {
                    return;
                }

                ImageItems.Add(
                    new ImageModel(false, coverPath, coverPath));
            }

            SelImageItem = ImageItems.Any() ? ImageItems[index] : null;
            // Both arrows are shown only when there is more than one image to step through.
            CurrentModal.PreviousPicture.Visibility = CurrentModal.NextPicture.Visibility
                = ImageItems.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 切换资源
        /// </summary>
        /// <param name="isNext">是否下一个</param>
        /// <param name="vm">MianViewMode</param>
        public void SwitchRes(bool isNext, MainViewModel vm)
        {
            var items = vm.AppViewModel.MyAddListViewModel.Items;
            //根据当前资源，找到上一个/下一个资源信息并填充到大图管理器
            int index = items.IndexOf(resInfo);
            // If the current item is no longer in the list, nothing changes.
            if (index < 0)
            {
                return;
            }
            else if (isNext)
            {
                if (index < items.Count - 1)
                {
                    resInfo = items[index + 1];
                }
                else
                {
                    resInfo = items.FirstOrDefault();
                }
            }
            else
            {
                if (index > 0)
                {
                    resInfo = items[index - 1];
                }
                else
                {
                    resInfo = items.LastOrDefault();
                }
            }

            // No currentImg is passed, so the new item opens at its first image.
            this.GetResImageList();
        }
    }
}
