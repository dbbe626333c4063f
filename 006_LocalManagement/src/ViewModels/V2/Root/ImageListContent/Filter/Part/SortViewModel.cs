/*
 * Keeps the sort options for an image list and tracks which one is chosen. It builds the list's
 * sort parameters from that choice and asks the list to reload. The constructor picks the option
 * set from its arguments and selects the first option without reloading. Choosing an option,
 * through the SelectedItem setter or the callback each option holds, records a Filter20 behavior
 * and reloads the panel found for the data type. SetFilterParams writes order fields onto a query
 * parameter object and passes an order string to ExecuteSelect, and ResetValue goes back to the
 * first option.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.Api.Inspiration;
using LocalManagement.Models.V2;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// 排序逻辑
    /// </summary>
    public class SortViewModel : ScreenEx
    {
        /// <summary>
        /// Set once in the constructor and used only to look up which data type panel to reload.
        /// </summary>
        readonly DataType dataType;

        /// <summary>
        /// 执行更改
        /// </summary>
        private Action<object, string> executeSelect;

        /// <summary>
        /// 排序字段列表 
        /// </summary>
        private ObservableCollection<SortModel> items;
        /// <summary>
        /// 选中项
        /// </summary>
        private SortModel selectedItem;

        public SortViewModel(DataType dataType, bool isOftenUse = false)
        {
            this.dataType = dataType;

            // isOftenUse is checked before dataType, so a User20 instance built with isOftenUse
            // true gets the two-option list.
            if (isOftenUse)
            {
                //常用标签
                this.Items = new ObservableCollection<SortModel>() {
                new SortModel(2,"收藏", "favorite_add_time","收藏时间",arg=>ExecuteItem(arg)),
                new SortModel(4,"访问","view_time","访问次数",arg=>ExecuteItem(arg))
                };
            }
            else if (dataType == DataType.User20)
            {
                // Here the first option is favorite time rather than a default option, but
                // SetFilterParams still treats index 0 as the default, so this option only gets a
                // direction and order string when ascending.
                this.Items = new ObservableCollection<SortModel>() {
                new SortModel(2,"收藏", "favorite_add_time","收藏时间",arg=>ExecuteItem(arg))
                };
            }
            else
            {
                //筛选
                this.Items = new ObservableCollection<SortModel>() {
                    new SortModel(1,"默认","","",arg=>ExecuteItem(arg)),
                    new SortModel(2,"收藏", "favorite_add_time","收藏时间",arg=>ExecuteItem(arg)),
                    new SortModel(3,"下载","download_time","下载时间",arg=>ExecuteItem(arg)),
                    new SortModel(4,"访问","view_time","访问次数",arg=>ExecuteItem(arg))
                    };

            }

            //设置默认值
            SetSelectSortModel(this.Items.First(), false);
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType DataType { get => dataType; }

        /// <summary>
        /// 执行更改
        /// </summary>
        public Action<object, string> ExecuteSelect { get => executeSelect; set => executeSelect = value; }

        /// <summary>
        /// 排序字段列表
        /// </summary>
        public ObservableCollection<SortModel> Items { get => items; set => Set(ref items, value); }
        /// <summary>
        /// 选中项
        /// </summary>
        public SortModel SelectedItem { get => selectedItem; set => SetSelectSortModel(value, true); }
        /// <summary>
        /// 设置选中项
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isExecute"></param>
        private void SetSelectSortModel(SortModel value, bool isExecute)
        {
            //设置值
            this.Set(ref selectedItem, value, nameof(SelectedItem));

            // The constructor, ExecuteItem and ResetValue pass false, so the behavior is not
            // recorded and the list is not reloaded twice.
            if (isExecute)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.Filter20);

                //通知数据类型的列表刷新
                this.RefreshDataType();
            }
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(object paramInfo)
        {
            // Stays empty when paramInfo matches neither parameter type or the default option is
            // descending, and the callback then receives an empty string.
            string orderValue = string.Empty;

            //壁纸筛选参数
            var param = paramInfo as ListParamInfo;

            //壁纸搜索
            if (param != null)
            {
                // OrderType is written for every option, including the one at index 0.
                param.OrderType = SelectedItem.Id;

                //默认项且非正序时不设置排序方向
                if (Items.IndexOf(SelectedItem) != 0 || SelectedItem.IsAscending)
                {
                    // For example, the download option at index 2, descending, gives
                    // "download_time_desc" with OrderDirection 1, while index 0 descending leaves
                    // OrderDirection unchanged.
                    orderValue = SelectedItem.Name;
                    param.OrderDirection = SelectedItem.IsAscending ? 0 : 1;

                    //使用当前按钮的查询配置
                    if (param.OrderDirection == 0)
                    {
                        orderValue += "_asc";
                    }
                    else
                    {
                        orderValue += "_desc";
                    }
                }
            }

            //画享家筛选参数
            var paramByInspiration = paramInfo as InspirationListParamInfo;

            //画享家
            if (paramByInspiration != null)
            {
                // The encoding is the reverse of OrderDirection: 1 means ascending here. The
                // option's Id is not written for this parameter type.
                paramByInspiration.OrderByTime = SelectedItem.IsAscending ? 1 : 0;

                //正序
                if (SelectedItem.IsAscending)
                {
                    // When descending, orderValue stays empty for this parameter type, whichever
                    // option is selected.
                    orderValue = SelectedItem.Name;
                    orderValue += "_asc";
                }
            }


            //执行回调
            if (ExecuteSelect != null)
            {
                // The sender is this view model, followed by the order string built above.
                ExecuteSelect(this, orderValue);
            }
        }
        /// <summary>
        /// 排序项被改变
        /// </summary>
        void RefreshDataType()
        {

            //执行数据管理的类型刷新
            var dataTypePanel = GlobalCache.GetDataTypeContentPanel(this.DataType);

            // If no panel is registered for the data type, nothing is reloaded.
            if (dataTypePanel != null)
            {
                // The cast throws if the registered panel is not a DataTypeContent.
                var imgContnet = ((DataTypeContent)dataTypePanel).GetImageListContent();

                if (imgContnet != null)
                {
                    imgContnet.RefreshImageList(false, null, null);
                }

            }
        }
        /// <summary>
        /// 执行选中项
        /// </summary>
        /// <param name="sortModel"></param>
        private void ExecuteItem(SortModel sortModel)
        {
            // Each SortModel gets this method as its callback in the constructor.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter20);

            // Passes false because this method does the recording and reloading itself.
            SetSelectSortModel(sortModel, false);

            //执行数据管理的类型刷新
            this.RefreshDataType();
        }

        /// <summary>
        /// 重置筛选值
        /// </summary>
        public void ResetValue()
        {

            var defaultValue = Items.First();

            // Only the first option's direction is reset; the other options keep theirs.
            defaultValue.SetIsAscending(false, false);

            // Nothing is reloaded here; the callback below receives an empty order string instead.
            SetSelectSortModel(defaultValue, false);

            if (this.ExecuteSelect != null)
            {
                this.ExecuteSelect(this, string.Empty);
            }
        }
    }
}
