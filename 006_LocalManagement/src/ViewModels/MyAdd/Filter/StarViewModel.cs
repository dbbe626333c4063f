/*
 * Manages a fixed list of 3-, 2- and 1-star options for filtering a resource list, turning the
 * chosen options into a StarLevel query value and a display string for the ExecuteSelect callback.
 * ResListFilter stores the clicked option as pending, asks the app view model for this DataType to
 * refilter its list, and logs the click. SetFilterParams folds that pending click into the
 * selected set and then clears it. ResetValue unselects every option and notifies the callback
 * with null.
 */
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using PelneZa;

using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    /// <summary>
    /// 评分筛选器ViewModel
    /// </summary>
    public class StarViewModel : ScreenEx
    {
        private readonly DataType dataType;
        /// <summary>
        /// Receives this view model and the display string, which is null when no star filter
        /// applies.
        /// </summary>
        private Action<object, string> _executeSelect;
        /// <summary>
        /// Pending clicked option, held only until the next SetFilterParams call consumes it.
        /// </summary>
        CommonModel _selectedNode;
        private ObservableCollection<CommonModel> _items;

        /// <param name="dataType">资源类型</param>
        public StarViewModel(DataType dataType)
        {
            this.dataType = dataType;
            Items = new ObservableCollection<CommonModel>();

            // Adds the options in descending order (3, 2, 1), with each option's Id equal to its
            // star count.
            for (int j = 3; j > 0; j--)
            {
                int i = j;
                Items.Add(new CommonModel(i, $"{i}星", false));
            }
        }



        /// <summary>
        /// 资源类型
        /// </summary>
        private DataType DataType => dataType;
        /// <summary>
        /// 执行选择事件
        /// </summary>
        public Action<object, string> ExecuteSelect
        {
            get
            {
                return _executeSelect;
            }
            set
            {
                _executeSelect = value;
            }
        }
        /// <summary>
        /// 选中的项
        /// </summary>
        private CommonModel SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                _selectedNode = value;
            }
        }
        /// <summary>
        /// 元素项
        /// </summary>
        public ObservableCollection<CommonModel> Items
        {
            get { return _items; }
            set { Set(ref _items, value); }
        }

        /// <summary>
        /// 设置筛选参数
        /// </summary>
        /// <param name="paramInfo">参数实体</param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string param = null;
            // Cleared first so that an empty or full selection sends no star restriction.
            paramInfo.StarLevel = null;

            var set = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            // Toggles the pending click against its IsSelected flag: a selected node is removed
            // from the set and an unselected one is added.
            if (SelectedNode != null)
            {
                if (SelectedNode.IsSelected)
                {
                    set.Remove(SelectedNode);
                }
                else
                {
                    set.Add(SelectedNode);
                }
                // Cleared so that a later call does not apply the same click a second time.
                SelectedNode = null;
            }

            // Selecting all three options counts as no filter, so StarLevel and param stay null.
            // For example, selecting 3 and 1 sets StarLevel to the two Ids joined by a comma, and
            // param to "3星|1星" in set order.
            if (set.Count < Items.Count)
            {
                if (set.Any())
                {
                    paramInfo.StarLevel = string.Join(",", set.Select(t => t.Id));

                    param = string.Join("|", set.Select(t => t.Name));
                }
            }


            if (ExecuteSelect != null)
            {
                ExecuteSelect(this, param);
            }
        }

        /// <summary>
        /// 资源列表筛选
        /// </summary>
        public void ResListFilter(CommonModel clickNode)
        {
            SelectedNode = clickNode;

            var app = GlobalCache.GetAppViewModel(DataType);
            // Skipped when no app view model is cached for this DataType, but the click is still
            // recorded below.
            if (app != null) app.MyAddListViewModel.ResListFilter();

            BehaviorHelper.Record($"{BehaviorUid.StarFilterView.GetDescription()}/{clickNode.Id}");
        }
        /// <summary>
        /// 重置选中值
        /// </summary>
        public void ResetValue()
        {
            Items.ForEachEx(t => t.IsSelected = false);
            if (ExecuteSelect != null)
            {
                ExecuteSelect(this, null);
            }
        }
    }
}
