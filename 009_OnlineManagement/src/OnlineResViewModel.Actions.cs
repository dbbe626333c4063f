/*
 * Handles the filter and search actions of the online resource thumbnail list: class-tree and
 * color selection, text search, image search, and the image-search panel visibility. Most actions
 * write their criteria into ImagePanelVm.SearchResInfo and then set ImagePanelVm.ResPanelInfo to
 * null as their last step. Controller requests go through HoMgService.Invoke with
 * "Invoke-ControllerCommand", differing only in the image path argument.
 */
using System;
using System.Windows;
using System.Windows.Input;
using PelneZa;
using Caliburn.Micro;
using PelneZa.ViewModels;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using PelneZa.Models;
using Microsoft.Win32;
using OnlineManagement.ViewModels;

namespace OnlineManagement
{
    /// <summary>
    /// online resources thumbnail list
    /// 在线资源缩略图列表
    /// </summary>
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        #region 永久ui属性

        #region UI

        /// <summary>
        /// Wraps the colorViewModel field, which holds the color dropdown's state and caption.
        /// </summary>
        public ColorViewModel ColorVM
        {
            get
            {
                return colorViewModel;
            }
            set
            {
                colorViewModel = value;
            }
        }

        // 筛选类型的树控件更改后的显示内容，和逻辑处理
        public void FitterClass(ChildListItem node)
        {
            // Joins the keys and trims stray underscores, so ParentKey "" with Key 5 gives "5".
            // The result is only written to debug output.
            string info = $"{node.ParentKey}_{node.Key}".Trim('_');
            Debug.WriteLine("FitterClass: " + info);
            // Clears earlier defaults and the text search, so a class filter is not combined with
            // an old query.
            DefaultFileInfo = "";
            DefaultCost = "";
            StrSearch = "";
            // The "全部" node restores the default caption here and clears ClassId below, which
            // removes the class filter.
            McVm.ClassTxtInfo = node.TermInfo == "全部" ? "部件分类" : node.TermInfo;
            if (node.Parent != null)
            {
                // Expands the parent so the chosen child node stays visible in the tree.
                node.Parent.IsExpanded = true;
            }
            McVm.IsOpen = false;
            ImagePanelVm.SearchResInfo.PicturePath = "";
            ImagePanelVm.SearchResInfo.IsFree = false;
            ImagePanelVm.SearchResInfo.IsDownloaded = false;
            ImagePanelVm.SearchResInfo.SearchText = "";
            ImagePanelVm.SearchResInfo.ClassId = node.TermInfo == "全部" ? "" : node.Key.ToString();
            // Set last, once SearchResInfo holds the new class criteria.
            ImagePanelVm.ResPanelInfo = null;
        }

        // 筛选颜色的下拉框内容改变后的逻辑处理
        public void FitterColor(int colorId, string colorName)
        {
            Debug.WriteLine("FitterColor: " + colorId.ToString());
            // Closes the color dropdown before applying the choice.
            ColorVM.IsOpen = false;
            ColorVM.ColorTxtInfo = colorName == "全部" ? "颜色" : colorName;
            DefaultFileInfo = "";
            ImagePanelVm.SearchResInfo.IsFree = false;
            ImagePanelVm.SearchResInfo.IsDownloaded = false;
            // colorId is stored as given; "全部" only changes the caption, not the stored id.
            ImagePanelVm.SearchResInfo.ColorId = colorId;
            ImagePanelVm.ResPanelInfo = null;
        }

        /*
         * IApp interface
         */
        public AppType AppType { get => appType; set { appType = value; } }


        /// <summary>
        /// Returns the text of the data type tag.
        /// </summary>
        public override string ToString() => $"{dataTypeTag}";
        #endregion

        #endregion

        // 根据类型参数，过滤在线的资源
        private bool MatchesDataType(TypeModel e) => e.DataType == dataTypeTag;

        private bool MatchesDataTypeOther(TypeModel e) => e.DataType == dataTypeTag;

        // 执行搜索逻辑的视图控件-搜索文字
        private void ResetSearchState(object e)
        {
            IsOpen = false;
            // With no pending text, the filters stay as they are and only the popup closes.
            if (!string.IsNullOrEmpty(CurrentSearchInfo))
            {
                DefaultCost = "";
                DefaultFileInfo = "";
                DefaultLight2StyleInfo = "";
                DefaultLightStyleInfo = "";
                DefaultLight3StyleInfo = "";
                DefaultStyleInfo = "";
                StrSearch = CurrentSearchInfo;
                // A text search drops the class filter and restores the default class caption.
                ImagePanelVm.SearchResInfo.ClassId = "";
                McVm.ClassTxtInfo = "部件分类";
                ImagePanelVm.SearchResInfo.SearchText = StrSearch;
                ImagePanelVm.ResPanelInfo = null;
            }
            // The pending text is cleared in both branches, so each entry is applied at most once.
            CurrentSearchInfo = null;
        }

        private void SendDataTypeMessage(object e)
        {
            // The third argument is an empty image path. The image search sends SearchPicturePath
            // in the same slot.
            HoMgService.Invoke("Invoke-ControllerCommand", new object[] { true, dataTypeTag, "", false });
        }

        #region 按照图片搜索的逻辑处理
        // 根据选择的图片搜索
        private void SendSearchImageMessage(object e)
        {
            // 此处要发起一个请求，获取一个结果，前提是提供一张图片路径SearchPicturePath
            HoMgService.Invoke("Invoke-ControllerCommand", new object[] { true, dataTypeTag, SearchPicturePath, false });
        }
        
        #endregion

        #region 可视得到隐藏
        private void UpdateImageVisibility(object e)
        {
            SearchResInfo searchInfo = ImagePanelVm.SearchResInfo;
            // Leaves visibility and results unchanged while the downloaded, free or text filters
            // are active and no search image is set.
            if ((searchInfo.IsDownloaded || searchInfo.IsFree || !string.IsNullOrEmpty(searchInfo.SearchText)) && ImagePanelViewModel.SearchImage == null)
            {
                return;
            }
            // Only Model, Texture and Picture show the image-search panel. Other types just reset
            // the results.
            if (dataTypeTag == DataType.Model || dataTypeTag == DataType.Texture || dataTypeTag == DataType.Picture)
            {
                VisImageSearch = Visibility.Visible;
                VisImageInfo = Visibility.Collapsed;
            }
            ImagePanelVm.ResPanelInfo = null;
        }
        #endregion

        private void ResetSelectRender(object e)
        {
            // Resets the selected render option to empty.
            DefaultSelectRender = "";
        }
    }
}
