/*
 * Loads light-space filter options from the download API into a selectable list and turns the
 * user's choices into query parameters for an image list. LoadData fills Items; SetFilterParams
 * writes the selected IDs into ListParamInfo.LightSpace and reports the selected names through
 * ExecuteSelect. ResListFilter then records a behavior event and refreshes the image list of the
 * content panel cached for DataType.RL. ResetValue deselects every item and reports a null
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using PelneZa.Models;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Views.V2.Root.ImageListContent.Filter.Part.LightCase;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.LightCase
{
    public class LightSpaceViewModel : ScreenEx
    {
        #region fields

        /// <summary>
        /// 对应的数据类型
        /// </summary>
        private readonly DataType _dataType = DataType.RL;

        /// <summary>
        /// Receives this view model and either the comma-joined names of the selected items or null
        /// when nothing is selected.
        /// </summary>
        private Action<object, string> _executeSelect;
        private ObservableCollection<CommonModel> _items;

        #endregion

        #region constructor

        public LightSpaceViewModel()
        {
            Items = new ObservableCollection<CommonModel>();
        }

        #endregion

        #region properties

        /// <summary>
        /// 对应的数据类型
        /// </summary>
        private DataType DataType => _dataType;

        public Action<object, string> ExecuteSelect
        {
            get => _executeSelect;
            set => _executeSelect = value;
        }

        public ObservableCollection<CommonModel> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        #endregion

        #region public functions

        /// <summary>
        /// 基于集合的ID生成逗号分割的数字设置查询参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string str = null;
            // Cleared first so that an empty selection leaves LightSpace null instead of keeping
            // an earlier value.
            paramInfo.LightSpace = null;
            // The HashSet drops items that CommonModel's equality treats as equal, so none is
            // joined twice; selected items with Id 3 and 7 give "3,7".
            var list = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            if (list.Any())
            {
                paramInfo.LightSpace = string.Join($@",", list.Select(t => t.Id));
                str = string.Join(",", list.Select(t => t.Name));
            }

            var action = ExecuteSelect;
            action?.Invoke(this, str);
        }

        public void ResListFilter(CommonModel clickNode)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter12);
            var panel = GlobalCache.GetDataTypeContentPanel(DataType);
            // A missing panel or image list ends the method without refreshing anything.
            if (panel == null) return;
            var list = panel.GetImageListContent();
            if (list == null) return;
            list.RefreshImageList();
        }

        public void ResetValue()
        {
            // Only the items and the callback change, so LightSpace keeps its value until
            // SetFilterParams runs again.
            Items.ForEachEx(t => { t.IsSelected = false; });
            ExecuteSelect?.Invoke(this, null);
        }

        #endregion

        #region overrides

        public override async void LoadData()
        {
            base.LoadData();
            // Items is emptied before the await, so the list stays empty until the response
            // arrives.
            Items.Clear();
            var resp = await LykApi.GetDownloadApi().GetLigthtStyle();
            // A null response falls back to an empty list, so no options are shown.
            var list = resp?.space_list ?? new List<LightStyleResult>();
            foreach (var t in list)
            {
                Items.Add(new CommonModel(t.ID, t.Name, false));
            }
        }
        #endregion
    }
}
