/*
 * Holds the cost filter options for one data type and turns the user's choices into list query
 * parameters. The constructor builds the option list from the data type. Each item's IsSelected
 * flag is the state the other methods share. ResListFilter asks this data type's content panel to
 * refresh its image list. SetFilterParams writes the selected ids into the parameters and reports
 * a display label through ExecuteSelect. ResetValue clears every selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PelneZa;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    public class CostViewModel : ScreenEx
    {
        private ObservableCollection<CommonModel> _collectionDate;

        /// <summary>
        /// GetCostList runs here, so Items already holds the options for the known data types
        /// before any other member is used.
        /// </summary>
        public CostViewModel(DataType dataType)
        {
            DataType = dataType;
            GetCostList();
        }

        /// <summary>
        /// 当前图片类型
        /// </summary>
        private DataType DataType { get; }

        /// <summary>
        /// 选择回调
        /// </summary>
        public Action<object, string> ExecuteSelect { get; set; }

        /// <summary>
        ///  选择的节点
        /// </summary>
        private CommonModel ClickNode { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public ObservableCollection<CommonModel> Items
        {
            get => _collectionDate;
            set => this.Set(ref _collectionDate, value);
        }

        /// <summary>
        /// 设置筛选参数
        /// </summary>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            var str = "All";
            // CostType is cleared first, so an empty selection removes the cost filter instead of
            // keeping the last value.
            paramInfo.CostType = null;

            var selectItem = Items.Where(t => t.IsSelected).ToHashSet();
            if (selectItem.Any())
            {
                // Ids are joined in collection order. For example, selecting the items with ids 3
                // and 0 gives "3,0".
                paramInfo.CostType = string.Join(",", selectItem.Select(t=>t.Id));
            }

            if (selectItem.Any())
            {
                // The label joins the names of the selected items. With nothing selected it stays
                // "All", the same label ResetValue sends.
                str = string.Join(",", selectItem.Select(t => t.Name));
            }
            
            ExecuteSelect?.Invoke(this,str);
        }

        /// <summary>
        /// 筛选
        /// </summary>
        public void ResListFilter(CommonModel clickNode)
        {
            //点击统计
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter14);
            ClickNode = clickNode;

            // The refresh only happens when the panel registered for this data type is a
            // DataTypeContent. Otherwise the click is only recorded.
            if (GlobalCache.GetDataTypeContentPanel(DataType) is DataTypeContent node)
            {
                node.GetImageListContent()?.RefreshImageList();
            }
        }

        /// <summary>
        /// 重置值
        /// </summary>
        public void ResetValue()
        {
            // Only the selection flags and the label are reset here. ListParamInfo is not touched
            // until SetFilterParams runs again.
            Items.ForEachEx(t => t.IsSelected = false);
            ExecuteSelect?.Invoke(this, "All");
        }

        public void GetCostList()
        {
            // Image and MM get four options with ids 1, 2, 3 and 0. Cosply, BL, Speciality and
            // Illustration get only ids 3 and 0. Any other data type leaves Items unchanged.
            if (DataType == DataType.Image || DataType == DataType.MM)
            {
                 Items = new ObservableCollection<CommonModel>()
                 {
                     new CommonModel(1, "Operate_PayClothStr", false, false),
                     new CommonModel(2, "Operate_PayPlateStr", false, false),
                     new CommonModel(3, "Operate_PayVIPStr", false, false),
                     new CommonModel(0, "Operate_NoPayStr", false, false),
                 };
            }
            else if (DataType == DataType.Cosply)
            {
                Items = new ObservableCollection<CommonModel>()
                {
                    new CommonModel(3, "Operate_PayVIPStr", false, false),
                    new CommonModel(0, "Operate_NoPayStr", false, false),
                };
            }
            else if (DataType == DataType.BL)
            {
                Items = new ObservableCollection<CommonModel>()
                {
                    new CommonModel(3, "Operate_PayVIPStr", false, false),
                    new CommonModel(0, "Operate_NoPayStr", false, false),
                };
            }
            else if (DataType == DataType.Speciality)
            {
                Items = new ObservableCollection<CommonModel>()
                {
                    new CommonModel(3, "Operate_PayVIPStr", false, false),
                    new CommonModel(0, "Operate_NoPayStr", false, false),
                };
            }
            else if (DataType == DataType.Illustration)
            {
                Items = new ObservableCollection<CommonModel>()
                {
                    new CommonModel(3, "Operate_PayVIPStr", false, false),
                    new CommonModel(0, "Operate_NoPayStr", false, false),
                };
            }
        }
    }
}
