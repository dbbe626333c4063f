/*
 * Drives the detail view of a collection tag: two lazily created commands reload the tag's items
 * from WebCache, either refreshing in place or stepping out of the current sub-path.
 * OpenCollectWin opens either an image preview or the collection folder, based on the items on
 * hand. Reloads read CurrentTag, IsBusy and BackPathText from the base view model and replace
 * ResDtos as a whole.
 */
using PelneZa.Models;
using PelneZa.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PelneZa.ViewModels
{
    public class DetailCollectViewModel : CollectViewModel
    {
        public DetailCollectViewModel(List<ResDto> res, Action<string> open) : base(res, open)
        {
        }

        /// <summary>
        /// 打开上级文件夹命令
        /// </summary>
        private RelayCommand btnCmd;
        /// <summary>
        /// Created on first access and kept in btnCmd, so every later read returns the same
        /// instance to the binding.
        /// </summary>
        public RelayCommand MouseLeftCmd => btnCmd ?? (btnCmd = new RelayCommand(e => btBackPath_MouseDown(e)));
        /// <summary>
        /// 打开刷新命令
        /// </summary>
        private RelayCommand btnCmdRefresh;
        /// <summary>
        /// Refresh uses the default isClearPath of true, while the back command passes false.
        /// </summary>
        public RelayCommand MouseRightCmd => btnCmdRefresh ?? (btnCmdRefresh = new RelayCommand(e => btRefreshText_MouseDown(e)));

        public void OpenCollectWin()
        {

            // CurrentImageList is rebuilt from the current items on each call; when it holds any
            // images, the preview opens at the first one of type collectfile and gets the whole
            // image list for browsing.
            CurrentImageList = ResDtos.Where(o => o.IsImg()).ToList();
            if (CurrentImageList.Count > 0)
            {
                //打开图片预览窗口
                ImgPreViewHelper.ShowImgWin(CurrentImageList.First(o => o.ResType == DataType.collectfile), CurrentImageList);
            }
            else
            {
                //打开文件夹
                CollectContainer.OpenCollectFile("");
            }
        }

        /// <summary>
        /// 向上级打开一层
        /// </summary>
        /// <param name="sender"></param>
        void btBackPath_MouseDown(object sender)
        {
            if (IsBusy == true)
            {
                return;
            }

            if (CurrentTag == null)
            {
                return;
            }
            // With no sub-path there is no upper level to go to, so nothing is reloaded.
            if (string.IsNullOrWhiteSpace(BackPathText) == true)
            {
                return;
            }
            // Emptying the path before the reload makes the request ask for the tag's top level.
            BackPathText = "";
            //向上级打开时 进入默认状态
            btRefreshText_MouseDown(sender, isClearPath: false);
        }
        /// <summary>
        /// 刷新标签内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isClearPath"></param>
        async void btRefreshText_MouseDown(object sender, bool isClearPath = true)
        {
            // Both guards return without feedback when a load is running or no tag is selected.
            if (IsBusy == true)
            {
                return;
            }

            if (CurrentTag == null)
            {
                return;
            }
            //重置选中状态
            ResDtos.ForEach(o => o.IsSelect = false);
            TxtListEmpty = Visibility.Hidden;

            // The callback turns each further page into ResDto copies with id, thumbnail, path,
            // size and type; the awaited result is then copied again below, this time with
            // ResName.
            var list = await WebCache.instance.GetDataList(uiP, true, DataType.collectfile, new DataPost()
            {
                tagId = CurrentTag.TagId,
                collectPath = BackPathText,
                isClearPath = isClearPath
            }, nextPageCb: (oi) => oi.ToList()
            .ConvertAll(u => new ResDto()
            {
                LLID = u.LLID,
                Img324Url = u.Img324Url,
                ResPath = u.ResPath,
                RarSize = u.RarSize,
                ResType = u.ResType
            }));

            //页面赋值
            ResDtos = list.ConvertAll<ResDto>(oo => new ResDto()
            {
                LLID = oo.LLID,
                ResName = oo.ResName,
                Img324Url = oo.Img324Url,
                ResPath = oo.ResPath,
                RarSize = oo.RarSize,
                ResType = oo.ResType
            });
        }
    }
}
