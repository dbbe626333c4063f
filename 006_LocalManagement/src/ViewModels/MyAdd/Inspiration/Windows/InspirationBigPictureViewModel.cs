/*
 * Drives a large-picture preview window for inspiration items, showing one item in full and a
 * strip of up to nine thumbnails taken from the items already loaded in the list view model.
 * ResInfo holds the current item, and a GetThumbnailList call rebuilds the strip around it.
 * Picking a thumbnail through SelImageItem, or stepping with PreviousPicture and NextPicture,
 * changes ResInfo and starts another rebuild. Each rebuild also updates the arrow and link
 * visibility and schedules loading of the original image on a TaskStack. If the item has no source
 * file yet, that load first downloads it through the list's right-menu view model.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent;
using LocalManagement.ViewModels.V2.Inspiration.RightMenu;
using LocalManagement.Views.MyAdd.Inspiration.Windows;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// 灵感大图预览窗口
    /// </summary>
    public class InspirationBigPictureViewModel : NotifyBase
    {
        /// <summary>
        /// 灵感数据
        /// </summary>
        private InspirationInfo _resInfo;

        /// <summary>
        /// 灵感数据
        /// </summary>
        private InspirationInfo ResInfo
        {
            get => _resInfo;
            set => _resInfo = value;
        }

        /// <summary>
        /// 视图
        /// </summary>
        private readonly InspirationBigPictureView _mView;

        /// <summary>
        /// 灵感列表
        /// </summary>
        private readonly InsImageViewModel _mListVm;

        /// <summary>
        /// 执行任务队列
        /// </summary>
        private readonly TaskStack _mTaskStack;

        /// <summary>
        /// 显示灵感图列表
        /// </summary>
        public ObservableCollection<ImageModel> ImageItems
        {
            get => _imageItems;
            set => Set(ref _imageItems, value);
        }

        /// <summary>
        /// 灵感图列表
        /// </summary>
        private ObservableCollection<ImageModel> _imageItems;

        /// <summary>
        /// 选中的图片
        /// </summary>
        public ImageModel SelImageItem
        {
            get => _selImageItem;
            // The public setter always rebuilds the strip; GetThumbnailList itself passes false so
            // selecting the centre item does not recurse.
            set => SetSelImageItem(value, true);
        }

        /// <summary>
        /// 设置选择图片
        /// </summary>
        /// <param name="item"></param>
        /// <param name="isDo">是否刷新缩略图列表</param>
        private void SetSelImageItem(ImageModel item, bool isDo)
        {
            Set(ref _selImageItem, item, nameof(SelImageItem));

            if (!isDo) return;

            // A null selection is stored, but it does not touch ResInfo or the strip.
            if (_selImageItem == null) return;

            ResInfo = (InspirationInfo) _selImageItem.InspirationInfo;
            GetThumbnailList();
        }

        /// <summary>
        /// 原图资源路径
        /// </summary>
        public string OriginalPicture
        {
            get => _originalPicture;
            set => Set(ref _originalPicture, value);
        }

        /// <summary>
        /// 原图资源路径
        /// </summary>
        private string _originalPicture;

        /// <summary>
        /// 是否需要显示链接
        /// </summary>
        public bool IsShowLinkButton
        {
            get => _isShowLinkButton;
            set => Set(ref _isShowLinkButton, value);
        }

        /// <summary>
        /// 是否需要显示链接
        /// </summary>
        private bool _isShowLinkButton;

        /// <summary>
        /// 选中的图片
        /// </summary>
        private ImageModel _selImageItem;

        /// <summary>
        /// 显示上一个图片
        /// </summary>
        public void PreviousPicture()
        {
            // IndexOf gives -1 when the selection is not in the strip, which falls to the else
            // branch and wraps to the last thumbnail.
            var selIndex = ImageItems.IndexOf(SelImageItem);

            if (selIndex > 0)
                SelImageItem = ImageItems[selIndex - 1];
            else
                //移到最后一张图片
                SelImageItem = ImageItems.LastOrDefault();
        }

        /// <summary>
        /// 显示下一个图片
        /// </summary>
        public void NextPicture()
        {
            var selIndex = ImageItems.IndexOf(SelImageItem);

            // With a strip of 9, moving from index 8 wraps to index 0; a -1 index from a missing
            // selection picks index 0.
            if (selIndex < ImageItems.Count - 1)
                SelImageItem = ImageItems[selIndex + 1];
            else
                //移到第一张图片
                SelImageItem = ImageItems.FirstOrDefault();
        }

        /// <summary>
        /// 从内存列表中获取最多9张缩略图
        /// </summary>
        public void GetThumbnailList()
        {
            ImageItems.Clear();

            ImageModel item = null;
            var list = _mListVm.Items;

            // IndexOf depends on InspirationInfo equality; if that misses, the item is matched
            // again by inspiration_id.
            var nowIndex = list.IndexOf(ResInfo);

            if (nowIndex < 0)
            {
                //查找当前查看的图片资源数据
                var resp = list.FirstOrDefault(m => ((InspirationApiInfo) m.ApiInfo).inspiration_id == ((InspirationApiInfo) ResInfo.ApiInfo).inspiration_id);

                if (resp != null)
                {
                    ResInfo = resp;
                    nowIndex = list.IndexOf(resp);
                }
                else
                {
                    GlobalInfo.Log.Error("未获取到当前图片资源数据" + ResInfo.ResName);

                    // With an empty list the arrows are hidden and the strip stays empty; no
                    // original picture is scheduled.
                    if (!list.Any())
                    {
                        _mView.PreviousPicture.Visibility = Visibility.Collapsed;
                        _mView.NextPicture.Visibility = Visibility.Collapsed;
                        return;
                    }

                    ResInfo = list.First();
                    nowIndex = 0;
                }
            }

            // Nine or more items give a circular window with the current item in the middle. With
            // 12 items and nowIndex 1, k runs -3..0 and picks items 9, 10, 11, 0, then item 1,
            // then items 2..5. Because Count is at least 9, an index wraps at most once.
            if (list.Count >= 9)
            {
                //当前资源之前的4张图片，不足时从列表末尾补齐
                for (var k = nowIndex - 4; k < nowIndex; ++k)
                {
                    ImageItems.Add(new ImageModel(k >= 0 ? list[k] : list[list.Count + k]));
                }

                // The current item always lands at strip index 4 in this branch.
                item = new ImageModel(list[nowIndex]);
                ImageItems.Add(item);

                //当前资源之后的4张图片，不足时从列表开头补齐
                for (var k = nowIndex + 1; k < nowIndex + 5; ++k)
                {
                    ImageItems.Add(new ImageModel(k > list.Count - 1 ? list[k - list.Count] : list[k]));
                }
            }
            else
            {
                // With fewer than nine items the whole list is shown in order, so the current item
                // is not centred.
                foreach (var res in list)
                {
                    var model = new ImageModel(res);

                    if (list[nowIndex].Equals(res))
                        item = model;

                    ImageItems.Add(model);
                }
            }

            // isDo is false so this selection does not call GetThumbnailList again.
            SetSelImageItem(item, false);

            // The arrows show only when there is more than one thumbnail to step through.
            _mView.PreviousPicture.Visibility = ImageItems.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            _mView.NextPicture.Visibility = ImageItems.Count > 1 ? Visibility.Visible : Visibility.Collapsed;

            //需要显示下载链接
            IsShowLinkButton = !string.IsNullOrEmpty(((InspirationApiInfo) ResInfo.ApiInfo).from_url);

            // Loading the original image runs as a scheduled task, so the strip updates without
            // waiting for a download.
            _mTaskStack.Schedule(SetOriginalPictureAsync);
        }

        /// <summary>
        /// 设置原图
        /// </summary>
        private async Task SetOriginalPictureAsync()
        {
            // Cleared first so the old image is not shown while the new one loads or downloads.
            OriginalPicture = null;

            if (!ResInfo.IsHaveSourceFile)
            {
                // If the download fails, OriginalPicture stays null.
                if (!await ((InsRightMenuViewModel) _mListVm.RightMenuViewModel).DownloadResAsync(ResInfo, true))
                {
                    return;
                }
            }

            // Takes the first file found anywhere under ResPath, of any extension, or null if
            // there is none.
            OriginalPicture = Directory.EnumerateFiles(ResInfo.ResPath, "*", SearchOption.AllDirectories).FirstOrDefault();
        }

        /// <summary>
        /// 打开下载链接
        /// </summary>
        public void OpenLink()
        {
            // Opens the current item's from_url in a browser.
            GlobalCache.OpenBrowserUrl(((InspirationApiInfo) ResInfo.ApiInfo).from_url, OpenBrowserType.Open);
        }

        /// <summary>
        /// 初始化灵感预览
        /// </summary>
        /// <param name="listVm">列表已加载当前查看的列表</param>
        /// <param name="resInfo">当前查看的灵感数据</param>
        /// <param name="bigPictureView">视图</param>
        public InspirationBigPictureViewModel(InsImageViewModel listVm, InspirationInfo resInfo,InspirationBigPictureView bigPictureView)
        {

            // ImageItems, the list view model and ResInfo must all be set before GetThumbnailList
            // runs, because it clears and reads them.
            ImageItems = new ObservableCollection<ImageModel>();
            _mListVm = listVm;
            ResInfo = resInfo;
            _mView = bigPictureView;
            _mTaskStack = new TaskStack();
            GetThumbnailList();
        }
    }
}
