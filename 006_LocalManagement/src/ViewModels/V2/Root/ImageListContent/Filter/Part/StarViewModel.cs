/*
 * Manages a star-level filter offering three selectable levels with ids 1 to 3 and localized
 * names. SetFilterParams turns the selected levels into a comma-joined id string on the request
 * parameters and reports their names through the ExecuteSelect callback. ResListFilter records the
 * click and asks the content panel for this data type to reload its image list. ResetValue clears
 * every selection.
 */
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    public class StarViewModel: ScreenEx
    {
        private readonly DataType _dataType;
        private Action<object, string> _executeSelect;
        private CommonModel _selectedItem;
        private ObservableCollection<CommonModel> _items;

        public StarViewModel(DataType dataType)
        {
            _dataType = dataType;
            // These ids, not the localized names, are what SetFilterParams writes into StarLevel.
            Items = new ObservableCollection<CommonModel>
            {
                new CommonModel(1, LanguageManager.GetValue("starLevel_low")),
                new CommonModel(2, LanguageManager.GetValue("starLevel_mid")),
                new CommonModel(3, LanguageManager.GetValue("starLevel_high"))
            };
        }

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

        public void SetFilterParams(ListParamInfo paramInfo)
        {
            var selectedList = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            // StarLevel is cleared first, so with nothing selected it ends up null rather than
            // keeping an earlier value.
            paramInfo.StarLevel = null;
            string content = null;

            if (selectedList.Any())
            {
                // Selecting low and high, for example, yields ids 1 and 3 joined with a comma.
                paramInfo.StarLevel = string.Join(",", selectedList.Select(t => t.Id));
                content = string.Join(",", selectedList.Select(t => t.Name));
            }

            // The callback gets this view model as sender, and null content when nothing is
            // selected.
            ExecuteSelect?.Invoke(this, content);
        }
        public void ResListFilter(CommonModel clickNode)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter18);
            _selectedItem = clickNode;
            //点击过滤按钮
            //重新获取列表
            var panel = GlobalCache.GetDataTypeContentPanel(DataType);
            // With no panel registered for this data type, the click has no effect beyond the
            // recorded behavior.
            if (panel == null) return;
            panel.GetImageListContent()?.RefreshImageList();
        }

        public void ResetValue()
        {
            CoreUtil.ForEachEx(Items, t => { t.IsSelected = false; });
            // Reports null like an empty selection but leaves any ListParamInfo untouched until
            // SetFilterParams runs again.
            ExecuteSelect?.Invoke(this, null);
        }
    }
}
