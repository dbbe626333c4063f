/*
 * Keeps a fixed list of four sort options for a resource list and tracks which one is selected.
 * Each option calls back into Select, and a bound selection change refreshes the list filter
 * through the cached app view model for this data type and records a behavior entry.
 * SetFilterParams then writes the selection into the list parameters and reports a label through
 * ExecuteSelect.
 */
namespace LocalManagement.ViewModels.MyAdd.Filter
{
    using Caliburn.Micro;
    using global::LocalManagement.Enums;
    using global::LocalManagement.Models;
    using global::LocalManagement.Models.Api;
    using global::LocalManagement.Utils;
    using PelneZa;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class SortViewModel : ScreenEx
    {
        private readonly DataType dataType;

        private Action<object, string> executeSelect;

        private ObservableCollection<SortModel> items;

        private SortModel selectedItem;

        public SortViewModel(DataType dataType)
        {
            this.dataType = dataType;

            Items = new ObservableCollection<SortModel>()
            {
                new SortModel(1, "推荐指数", "", "",Select),
                new SortModel(2, "下载人气", "下载人气","该参数表示下载的次数，次数越多说明越受欢迎。", Select),
                new SortModel(3, "更新时间", "更新时间", "该参数表示上传时间，值越大说明上传时间离现在越近。",Select),
                new SortModel(4, "创建时间","创建时间","该参数表示资源创建时间，值越大说明资源创建时间离现在越近。",Select),
            };

            // Passing false keeps construction from refreshing the list or recording behavior.
            SetSelectedItem(Items.First(), false);
        }

        private DataType DataType => dataType;

        public Action<object, string> ExecuteSelect { get => executeSelect; set => executeSelect = value; }

        public ObservableCollection<SortModel> Items { get => items; set => Set(ref items, value); }

        public SortModel SelectedItem
        {
            get => selectedItem; set
            {
                // Always runs the select action, even when the same item is assigned again.
                SetSelectedItem(value);
            }
        }

        private void SetSelectedItem(SortModel value, bool isExecuteSelect = true)
        {
            Set(ref selectedItem, value);
            if (isExecuteSelect)
                ExecuteSelectAction();
        }

        /// <summary>
        /// 加载过滤器参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string value = "资源排序";
            // SelectedItem must be non-null here; its Id is used directly as the order type.
            paramInfo.OrderType = SelectedItem.Id;
            // Option 1 always uses direction 0 and keeps the default label with no arrow.
            if (SelectedItem.Id == 1)
            {
                paramInfo.OrderDirection = 0;
            }
            else
            {
                value = SelectedItem.Name;
                // Example: Id 2 with IsAscending false gives direction 1 and the option name
                // followed by "↓".
                paramInfo.OrderDirection = SelectedItem.IsAscending ? 0 : 1;
                value = value + (paramInfo.OrderDirection == 0 ? "↑" : "↓");
            }
            ExecuteSelect?.Invoke(this, value);
        }

        #region 执行动作缓存

        private void ExecuteSelectAction()
        {
            // The refresh is skipped when the cache holds no AppViewModel for this data type, but
            // the behavior record is still written.
            if (GlobalCache.GetAppViewModel(DataType) is AppViewModel appViewModel)
                appViewModel.MyAddListViewModel.ResListFilter();

            string message;
            if (SelectedItem.Id == 1)
                message = "选中条件：推荐";
            else
                message = string.Format("选中条件：{0}，{1}", SelectedItem.Id, SelectedItem.IsAscending ? 0 : 1);
            BehaviorHelper.Record(BehaviorUid.SortFilterView.GetDescription() + ":" + message);
        }

        #endregion 执行动作缓存

        #region 绑定加载

        private void Select(SortModel model)
        {
            // Passing false and then calling the action directly makes it run exactly once per
            // click.
            SetSelectedItem(model, false);
            ExecuteSelectAction();
        }

        #endregion 绑定加载

        #region public 方法

        /// <summary>
        /// 初始化
        /// </summary>
        public void ResetValue()
        {
            // Returns to the first option without refreshing the list and reports the default
            // label.
            SetSelectedItem(Items.First(), false);
            ExecuteSelect?.Invoke(this, "资源排序");
        }

        #endregion public 方法
    }
}
