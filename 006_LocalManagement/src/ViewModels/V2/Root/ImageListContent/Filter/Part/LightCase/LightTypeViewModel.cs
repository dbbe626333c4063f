/*
 * Keeps a selectable list of light types loaded from a download API and turns the user's choice
 * into a filter. LoadData fills Items, and the view toggles each item's IsSelected.
 * SetFilterParams writes the selected Ids into ListParamInfo.LightType and passes the matching
 * names to ExecuteSelect. ResetValue clears the selections. ResListFilter finds the cached content
 * panel for this data type and refreshes its image list.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.LightCase
{
    public class LightTypeViewModel : ScreenEx
    {
        /// <summary>
        /// Fixed to LightCase and used as the key for finding the content panel in GlobalCache.
        /// </summary>
        private readonly DataType dataType = DataType.LightCase;
        private Action<object, string> executeSelect;
        private ObservableCollection<CommonModel> items;

        public LightTypeViewModel()
        {
            Items = new ObservableCollection<CommonModel>();
        }

        private DataType DataType { get { return dataType; } }//数据类型
        /// <summary>
        /// 事件返回
        /// (object sender,string names参数)
        /// </summary>
        public Action<object, string> ExecuteSelect { get => executeSelect; set => executeSelect = value; }

        /// <summary>
        /// 常量数据
        /// </summary>
        public ObservableCollection<CommonModel> Items { get => items; set => Set(ref items, value); }

        /// <summary>
        /// 设置过滤条件
        /// </summary>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string names = null;
            // Cleared first so that an empty selection removes the light-type filter instead of
            // leaving an old value.
            paramInfo.LightType = null;
            // For example, selected items with Ids 3 and 7 give LightType "3,7", and their names
            // are joined the same way.
            var selectedTypes = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            if (selectedTypes.Any())
            {
                paramInfo.LightType = string.Join(",", selectedTypes.Select(t => t.Id));
                names = string.Join(",", selectedTypes.Select(t => t.Name));
            }
            //执行返回
            if (ExecuteSelect is null)
            {
                return;
            }
            ExecuteSelect(this, names);
        }

        /// <summary>
        /// 资源过滤列表 relayCommand
        /// </summary>
        public void ResListFilter(CommonModel clickNode)
        {
            // Returns without doing anything when no panel is cached for this type or the panel is
            // not a DataTypeContent.
            if (GlobalCache.GetDataTypeContentPanel(DataType) is not DataTypeContent content)
            {
                return;
            }
            var imageListContent = content.GetImageListContent();
            if (imageListContent == null)
            {
                return;
            }
            imageListContent.RefreshImageList(false);
        }

        /// <summary>
        /// 重置状态
        /// </summary>
        public void ResetValue()
        {
            Items.ForEachEx(t => t.IsSelected = false);
            if (ExecuteSelect is null)
            {
                return;
            }
            // Null names tells the listener that nothing is selected, the same result
            // SetFilterParams gives with no selection.
            ExecuteSelect(this, null);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();
            // Cleared before the await, so the new results never mix with old entries.
            Items.Clear();
            var lightInfos = await LykApi.GetDownloadApi().GetLigthtStyle();
            // A null response or null type_list leaves the list empty.
            var lightStyles = lightInfos?.type_list ?? new List<PelneZa.Models.LightStyleResult>();
            foreach (var item in lightStyles)
            {
                Items.Add(new CommonModel(item.ID, item.Name));
            }
        }
    }
}
