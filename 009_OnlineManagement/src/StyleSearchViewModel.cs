/*
 * Drives a style-filter popup for online resource search. Opening the popup fetches the style list
 * once. Toggling a style keeps at most three tagged styles, writes a single style ID into the
 * parent view model's image panel search condition, and reruns that search. The parent passed to
 * the constructor is the shared state every action updates. SelectStyle reads StyleLst, which
 * stays null until ShowPopup has loaded it.
 */
#region using

using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

#endregion

namespace OnlineManagement
{
    /// <summary>
    /// 在线资源风格检索VM
    /// </summary>
    public class StyleSearchViewModel : Screen
    {
        #region 私有变量

        /// <summary>
        /// Set once in the constructor; in the shown code it is read only to pick a branch when
        /// fetching the style list.
        /// </summary>
        private DataType _dataType;

        /// <summary>
        /// 新版在线资源主界面VM
        /// </summary>
        private NewOnlineResViewModel newOnlineResVM;

        /// <summary>
        /// Stays null until ShowPopup's first non-null fetch, so ShowPopup uses null here to mean
        /// "not loaded yet".
        /// </summary>
        private ObservableCollection<ModelStyleResult> styleLst;
        /// <summary>
        /// Holds the selected styles in selection order, oldest first; SelectStyle caps it at
        /// three.
        /// </summary>
        private ObservableCollection<ModelStyleResult> styleTag;
        private string styleTextStr;
        private bool isOpen;

        #endregion 私有变量

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="newOnlineResVM"></param>
        public StyleSearchViewModel(DataType dataType, NewOnlineResViewModel newOnlineResVM)
        {
            this.newOnlineResVM = newOnlineResVM;
            styleTag = new ObservableCollection<ModelStyleResult>();
            styleTextStr = "风格检索";
            _dataType = dataType;
        }

        #endregion 构造方法

        #region 视图方法

        /// <summary>
        /// 视图加载方法
        /// </summary>
        /// <param name="view"></param>
        protected override async void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        #endregion 视图方法

        #region 通用方法

        /// <summary>
        /// 显示popup
        /// </summary>
        public async void ShowPopup()
        {
            Debug.WriteLine("ShowPopup");
            // The popup opens before the await, so it shows while the list downloads and even if
            // the fetch returns null.
            IsOpen = true;

            //风格列表已加载则不再下载
            if (StyleLst != null)
                return;

            List<ModelStyleResult> styleResultLst;
            if (_dataType == DataType.Section)
                styleResultLst = await LykApi.GetDownloadApi().GetStyleList(false);
            else
                styleResultLst = await LykApi.GetDownloadApi().GetStyleList(false);

            // A null result leaves StyleLst null, so the next ShowPopup call tries the download
            // again.
            if (styleResultLst == null)
                return;

            // Clears the checked state on every fetched item so the list opens with nothing
            // selected.
            styleResultLst.ForEach(p => p.IsCheck = false);
            StyleLst = new ObservableCollection<ModelStyleResult>(styleResultLst);
        }

        /// <summary>
        /// 选择风格
        /// </summary>
        /// <param name="style"></param>
        public async void SelectStyle(ModelStyleResult style)
        {
            // Relies on style.IsCheck already holding the new state: true adds the style to
            // StyleTag, false removes it.
            Debug.WriteLine("SelectStyle");

            // 选中则添加，取消选中则移除
            if (style.IsCheck)
                StyleTag.Add(style);
            else
                StyleTag.Remove(style);

            // 如果风格集合的个数大于3时，移除最早选择的
            if (StyleTag.Count > 3)
            {
                // Example: checking A, B, C and D in turn leaves four tags, so A is unchecked and
                // dropped, leaving B, C and D. Unchecking A first keeps StyleLst in step with
                // StyleTag.
                StyleTag[0].IsCheck = false;
                StyleTag.Remove(StyleTag[0]);
            }

            string styleStr = "";

            // The label and the filter come from the first checked style in StyleLst order, not
            // the one just picked. Only that single ID is sent, even when three styles are tagged.
            ModelStyleResult selected = StyleLst.FirstOrDefault(p => p.IsCheck);
            if (selected != null)
            {
                StyleTextStr = selected.Name;
                styleStr = selected.ID.ToString();
            }
            else
            {
                // 没有选中的风格时还原为默认值
                StyleTextStr = "风格检索";
            }

            // Stays an empty string when nothing is checked, which clears the style filter.
            newOnlineResVM.ImagePanelVm.SearchCondition.Style = styleStr;

            newOnlineResVM.ModelSearchVM.ShowImage = false;
            newOnlineResVM.ModelSearchVM.VisImageSearch = false;

            // Passes null; the style filter reaches the search through SearchCondition, set above.
            await newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }

        /// <summary>
        /// 清除选中风格
        /// </summary>
        public async void ClearSelect()
        {
            Debug.WriteLine("ClearSelect");

            //将集合清空
            StyleTag.Clear();

            // Unchecks every style so StyleLst matches the now-empty StyleTag.
            StyleLst.ForEachEx(p => p.IsCheck = false);

            //重置为风格检索
            StyleTextStr = "风格检索";

            newOnlineResVM.ImagePanelVm.SearchCondition.Style = "";

            newOnlineResVM.ModelSearchVM.ShowImage = false;
            newOnlineResVM.ModelSearchVM.VisImageSearch = false;

            await newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }

        #endregion 通用方法

        #region 属性

        /// <summary>
        /// 风格检索列表
        /// </summary>
        public ObservableCollection<ModelStyleResult> StyleLst
        {
            get { return styleLst; }
            set
            {
                // Compares references, so assigning a new collection with the same items still
                // raises the notification.
                if (styleLst == value) return;
                styleLst = value;
                NotifyOfPropertyChange(() => StyleLst);
            }
        }

        /// <summary>
        /// 风格类型
        /// </summary>
        public ObservableCollection<ModelStyleResult> StyleTag
        {
            get { return styleTag; }
            set
            {
                if (styleTag == value) return;
                styleTag = value;
                NotifyOfPropertyChange(() => StyleTag);
            }
        }

        /// <summary>
        /// 风格检索类型
        /// </summary>
        public string StyleTextStr
        {
            get { return styleTextStr; }
            set
            {
                //如果要设置的值 不等于 本字符串
                if (styleTextStr != value)
                {
                    styleTextStr = value;
                    NotifyOfPropertyChange(() => StyleTextStr);
                }
            }
        }

        /// <summary>
        ///   <para>Sets whether the popup is currently open.</para>
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                // Skips the notification when the value is unchanged, so repeated ShowPopup calls
                // don't re-raise IsOpen.
                if (isOpen == value) return;
                isOpen = value;
                NotifyOfPropertyChange(() => IsOpen);
            }
        }

        #endregion 属性
    }
}
