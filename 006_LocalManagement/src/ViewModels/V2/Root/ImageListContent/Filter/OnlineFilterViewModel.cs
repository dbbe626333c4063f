/*
 * Builds the filter for online images on top of FilterBaseViewModel. LoadData fills the renderer
 * option list and creates the style, tag, star and sort sub-viewmodels, wiring each one's
 * ExecuteSelect event to ChangeText. Choosing a renderer records a user behavior and calls
 * ResListFilter. When a query is built, SetFilterParams writes the selected renderer ids into the
 * request. ResetValue clears those selections before the base reset.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    /// <summary>
    /// 在线图片过滤ViewModel
    /// </summary>
    public class OnlineFilterViewModel : FilterBaseViewModel
    {

        public OnlineFilterViewModel(DataType dataType) : base(dataType)
        {
            // Created in the constructor so LoadData can call Clear on it.
            RendererItems = new ObservableCollection<CommonModel>();
        }

        private ObservableCollection<CommonModel> _rendererItems;

        /// <summary>
        /// 渲染器选项List
        /// </summary>
        public ObservableCollection<CommonModel> RendererItems
        {
            get => _rendererItems;
            set => Set(ref _rendererItems, value);
        }

        /// <summary>
        /// 初始化菜单内容
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            // Cleared first so repeated LoadData calls do not duplicate the renderer options.
            RendererItems.Clear();
            foreach (var typeInfo in RendererViewModel.GetRendererList(DataType, true))
            {
                // Each option keeps the renderer Id, which is later joined into RendererVersion,
                // and calls SelectRenderer when it is chosen.
                RendererItems.Add(new CommonModel(typeInfo.Id, typeInfo.SimpleName)
                {
                    SelectAction = SelectRenderer
                });
            }

            // For any other data type, StyleViewModel is not replaced here.
            if (DataType == DataType.Image || DataType == DataType.Material)
            {
                StyleViewModel = new StyleViewModel(DataType);
                StyleViewModel.ExecuteSelect += ChangeText;
            }

            var tagViewModel = new TagViewModel(DataType, null);
            tagViewModel.ExecuteSelect += ChangeText;
            tagViewModel.IsShowDetermineBtn = false;
            TagViewModel = tagViewModel;

            StarViewModel = new StarViewModel(DataType);
            StarViewModel.ExecuteSelect += ChangeText;

            SortViewModel = new SortViewModel(DataType);
            SortViewModel.ExecuteSelect += ChangeText;
        }

        /// <summary>
        /// 设置过滤器参数（在执行具体查询时使用）
        /// </summary>
        public override void SetFilterParams(ListParamInfo paramInfo)
        {
            base.SetFilterParams(paramInfo);
            var selectList = RendererItems.Where(t => t.IsSelected).ToList();
            // If no renderer is selected, RendererVersion stays as the base call left it.
            if (!selectList.Any()) return;
            // For example, selected ids 3 and 7 give "3,7".
            paramInfo.RendererVersion = string.Join(",", selectList.Select(t => t.Id));
        }

        /// <summary>
        /// 过滤器重置
        /// </summary>
        public override void ResetValue()
        {
            // Deselects every renderer before the base reset runs.
            RendererItems?.ForEachEx(t => t.SetSelected(false));
            base.ResetValue();
        }

        /// <summary>
        /// 选择渲染器
        /// </summary>
        /// <param name="model"></param>
        public void SelectRenderer(CommonModel model)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter4);
            ResListFilter();
        }


    }
}
