/*
 * Backs a popup for picking spaces that filter an image search. ShowPopup opens the popup and
 * loads the space list from the download API. SelectSpace turns the checked items into display
 * text and a comma-joined ID filter, then reruns the search on the image panel of the shared
 * NewOnlineResViewModel. The two clear methods uncheck every item and empty that filter. SpaceList
 * and the panel's search condition are the state these methods share.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;

namespace OnlineManagement
{
    public class SpaceViewModel : Screen
    {
        private DataType _dataType;


        private NewOnlineResViewModel _newOnlineResVM;
        private string _spaceStr;

        /// <summary>
        /// 显示用的列表
        /// </summary>
        private ObservableCollection<LightStyleResult> _spaceList;

        private bool _isOpen;

        public SpaceViewModel(DataType dataType, NewOnlineResViewModel newOnlineResVM)
        {
            SpaceStr = "未获取";


            _dataType = dataType;

            _newOnlineResVM = newOnlineResVM;
        }

        public async void ShowPopup()
        {
            GlobalInfo.Log.Debug("请先选择设备");
            IsOpen = true;
            // A list that has loaded once is kept, so reopening the popup does not fetch it again
            // and checked items stay checked.
            if (SpaceList != null)
            {
                return;
            }

            var lightStyleInfo = await LykApi.GetDownloadApi().GetLigthtStyle();
            // No answer (no server) leaves the list null, so the next open tries again.
            if (lightStyleInfo == null)
            {
                return;
            }
            SpaceList = new ObservableCollection<LightStyleResult>(lightStyleInfo
                .space_list);
        }

        /// <summary>
        /// 页面改变，值改变，这里更新地图中的图片
        /// </summary>
        public async void SelectSpace(LightStyleResult atmosphereInfo)
        {
            GlobalInfo.Log.Debug("SelectSpace");
            var str = "";
            // If items with IDs 3 and 7 are checked, light_space becomes "3,7" and SpaceStr joins
            // their names in the same order. With none checked, light_space is set to "" before
            // searching.
            if (SpaceList.Any(o => o.IsCheck))
            {
                SpaceStr = string.Join(",", SpaceList.Where(o => o.IsCheck).Select(o => o.Name));
                str = string.Join(",", SpaceList.Where(o => o.IsCheck).Select(o => o.ID));
            }
            else
            {
                SpaceStr =
                    "未获取";
            }

            _newOnlineResVM.ImagePanelVm.SearchCondition.light_space = str;
            await _newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }

        /// <summary>
        /// 直接清空
        /// </summary>
        public void ClearSelect()
        {
            GlobalInfo.Log.Debug("ClearSelect");
            if (SpaceList == null)
            {
                return;
            }

            SpaceList.ForEachEx(o => { o.IsCheck = false; });
            SpaceStr =
                "未获取";

            _newOnlineResVM.ImagePanelVm.SearchCondition.light_space = "";
        }

        /// <summary>
        /// 设备换了，清空值
        /// </summary>
        public async void UIClearSelect()
        {
            // There is no null test here, so this needs a loaded SpaceList.
            SpaceList.ForEachEx(o => { o.IsCheck = false; });
            SpaceStr =
                "未获取";

            _newOnlineResVM.ImagePanelVm.SearchCondition.light_space = "";
            await _newOnlineResVM.ImagePanelVm.SearchAsync(null);
        }

        #region binding

        public string SpaceStr
        {
            get => _spaceStr;

            set
            {
                // The notification is skipped when the text is unchanged, and string.Equals also
                // treats two nulls as equal.
                if (string.Equals(_spaceStr, value))
                {
                    return;
                }

                _spaceStr = value;
                NotifyOfPropertyChange(() => SpaceStr);
            }
        }


        /// <summary>
        /// 显示用的列表
        /// </summary>
        public ObservableCollection<LightStyleResult> SpaceList
        {
            get => _spaceList;

            set
            {
                // This compares references, so only a different collection instance raises the
                // notification.
                if (_spaceList == value)
                {
                    return;
                }

                _spaceList = value;
                NotifyOfPropertyChange(() => SpaceList);
            }
        }

        /// <summary>
        /// ShowPopup sets this to true, and no method in this class sets it back to false.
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
                NotifyOfPropertyChange(() => IsOpen);
            }
        }

        #endregion
    }
}
