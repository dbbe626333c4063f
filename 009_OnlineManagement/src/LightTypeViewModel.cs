/*
 * Backs a Caliburn.Micro popup for filtering images by light style. ShowPopup opens it and fetches
 * the style list from the download API, fetching again on later opens only if no list is loaded
 * yet. SelectStyleType turns the checked styles into display text and an ID filter, writes that
 * filter to the shared image panel's search condition, and reruns its search. ClearSelect resets
 * checks and the filter without searching, while UIClearSelect also reruns the search.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace OnlineManagement
{
    public class LightTypeViewModel : Screen
    {
        //數據
        private DataType _dataType;

        //图片ViewModel
        private NewOnlineResViewModel imageVm;

        //分类
        private string _styleTypeStr = "";

        //样式
        private ObservableCollection<LightStyleResult> _styleTypeList;

        //是否显示弹出
        private bool _isOpen;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="newOnlineResVM"></param>
        public LightTypeViewModel(DataType dataType, NewOnlineResViewModel newOnlineResVM)
        {
            _dataType = dataType;
            // Kept so the filter methods can reach the image panel's search condition and search.
            imageVm = newOnlineResVM;
        }

        /// <summary>
        /// 显示弹出窗体
        /// </summary>
        public async void ShowPopup()
        {
            GlobalInfo.Log.Debug("## ShowPopup");
            // Set before the fetch, so the popup shows while the list loads.
            IsOpen = true;
            // A loaded list is reused, so the API is called again only while no list is loaded.
            if (StyleTypeList == null)
            {
                LightInfoResult result = await LykApi.GetDownloadApi().GetLigthtStyle();
                // No answer (no server) leaves the list null, so the next open tries again.
                if (result == null)
                {
                    return;
                }
                // The setter raises a change notice so the bound view shows the new list.
                StyleTypeList = new ObservableCollection<LightStyleResult>(result.type_list);
            }
        }

        /// <summary>
        /// 选择分类
        /// </summary>
        /// <param name="atmosphereInfo"></param>
        public async void SelectStyleType(LightStyleResult atmosphereInfo)
        {
            GlobalInfo.Log.Debug("## SelectStyleType");
            // Stays empty when nothing is checked, which clears the light_type filter.
            string styleTypes = "";
            //获取当前已选择类型
            if (StyleTypeList.Any(o => o.IsCheck == true))
            {
                // Example: checked styles named A and B with IDs 3 and 7 give the text "A | B" and
                // the filter "3 | 7".
                StyleTypeStr = string.Join(" | ", StyleTypeList.Where(o => o.IsCheck == true).Select(o => o.Name));
                styleTypes = string.Join(" | ", StyleTypeList.Where(o => o.IsCheck == true).Select(o => o.ID));
            }
            else
            {
                StyleTypeStr = "";
            }
            imageVm.ImagePanelVm.SearchCondition.light_type = styleTypes;
            await imageVm.ImagePanelVm.SearchAsync(null);
        }

        /// <summary>
        /// 清空选中
        /// </summary>
        public void ClearSelect()
        {
            GlobalInfo.Log.Debug("## ClearSelect=styleTyleList=null");
            // Before the first successful load there are no checks to reset, so it returns early.
            if (StyleTypeList == null)
            {
                return;
            }
            StyleTypeList.ForEachEx(s => s.IsCheck = false);
            StyleTypeStr = "";
            // Only resets the condition and does not start a search.
            imageVm.ImagePanelVm.SearchCondition.light_type = "";
        }

        /// <summary>
        /// UI清空选中
        /// </summary>
        public async void UIClearSelect()
        {
            StyleTypeList.ForEachEx(s => s.IsCheck = false);
            StyleTypeStr = "";
            imageVm.ImagePanelVm.SearchCondition.light_type = "";
            // Reruns the search so the results drop the style filter.
            await imageVm.ImagePanelVm.SearchAsync(null);
        }

        /// <summary>
        /// 分类
        /// </summary>
        public string StyleTypeStr
        {
            get => _styleTypeStr;
            set
            {
                // Ordinal comparison skips the notice when the text is unchanged.
                if (string.Equals(_styleTypeStr, value, StringComparison.Ordinal))
                {
                    return;
                }
                _styleTypeStr = value;
                this.NotifyOfPropertyChange(() => this.StyleTypeStr);
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public ObservableCollection<LightStyleResult> StyleTypeList
        {
            get => _styleTypeList;
            set
            {
                // Collections compare by reference here, so assigning the same instance raises no
                // notice.
                if (Equals(_styleTypeList, value))
                {
                    return;
                }
                _styleTypeList = value;
                this.NotifyOfPropertyChange(() => this.StyleTypeList);
            }
        }

        /// <summary>
        /// 是否显示弹出层
        /// </summary>
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                if (_isOpen == value)
                {
                    return;
                }
                _isOpen = value;
                this.NotifyOfPropertyChange(() => this.IsOpen);
            }
        }
    }
}
