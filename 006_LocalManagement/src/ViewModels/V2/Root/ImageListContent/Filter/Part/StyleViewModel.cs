/*
 * Serves a style list in two modes: a multi-select filter panel with no confirm button, and a
 * single-select dialog with a confirm button that OpenStyleView opens. LoadData fills Items from
 * GlobalCache for the data type, and in dialog mode it adds an all-styles entry with id -1 and
 * preselects one item. In filter mode a click refreshes the image list of the data type's content
 * panel. SetFilterParams then copies the selected ids into ListParamInfo and reports their names
 * through ExecuteSelect. After the dialog closes, OpenStyleView can apply the chosen style to
 * resources on the server and in the local database.
 */
using PelneZa;
using PelneZa.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Enums;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    public class StyleViewModel : ScreenEx
    {
        private readonly DataType dataType;

        private DataType DataType => dataType;

        /// <summary>
        /// 单击后的回调
        /// </summary>
        public Action<object, string> ExecuteSelect { get; set; }

        /// <summary>
        /// 初始选中的样式Id
        /// </summary>
        private readonly int callBackSelectId;

        private CommonModel _selectedNode;
        /// <summary>
        /// Passing isMultipleSelect as false sets IsShowDetermineBtn, and the rest of the class
        /// uses that flag to tell dialog mode from filter mode.
        /// </summary>
        public StyleViewModel(DataType dataType, int selStyleId = -1, bool isMultipleSelect = true)
        {
            DisplayName = "全部";
            this.dataType = dataType;
            this.callBackSelectId = selStyleId;
            Items = new ObservableCollection<CommonModel>();
            IsShowDetermineBtn = !isMultipleSelect;
        }

        /// <summary>
        /// 加载样式列表
        /// </summary>
        public async override void LoadData()
        {
            // Items is cleared before the await, so it stays empty until the style list arrives.
            Items.Clear();
            var list = await GlobalCache.GetStyleListAsync(DataType, true);
            CoreUtil.AddRange(Items, list);
            // With no styles, dialog mode adds no all-styles entry and selects nothing.
            if (!list.Any())
            {
                return;
            }
            if (IsShowDetermineBtn)
            {
                Items.Insert(0, new CommonModel(-1, "全部样式"));
                // The -1 entry sits at index 0, so the default selStyleId of -1 preselects it.
                // With callBackSelectId 5 and a loaded style with Id 5, that style is selected
                // instead. An id with no match falls back to the -1 entry.
                var old = Items.FirstOrDefault(t => t.Id == callBackSelectId) ?? Items.First();
                old.IsSelected = true;
            }
        }



        #region 绑定属性

        private ObservableCollection<CommonModel> _items;
        public ObservableCollection<CommonModel> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        private bool _isShowDetermineBtn;
        /// <summary>
        /// 单选时是否显示确定按钮
        /// </summary>
        public bool IsShowDetermineBtn
        {
            get => _isShowDetermineBtn;
            set => Set(ref _isShowDetermineBtn, value);
        }
        #endregion

        #region 点击

        /// <summary>
        /// 确定选择回调按钮
        /// </summary>
        public override void Determine()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.StyleWin2);
            base.Determine();
        }

        /// <summary>
        /// 传递筛选参数
        /// </summary>
        /// <param name="paramInfo"></param>
        /// <returns></returns>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            var dataTypeContent = GlobalCache.GetDataTypeContentPanel(DataType);
            // This flag decides whether the ids go into CollectStyleId or StyleId.
            var isCheckedMyCollect = dataTypeContent?.ClassifyContent?.IsCheckedMyCollect == true;

            var selectText = "全部";
            // Both ids are reset first, so an earlier filter cannot carry over. If nothing is
            // selected, both stay null and the reported text stays "全部".
            paramInfo.StyleId = null;
            paramInfo.CollectStyleId = null;
            // For example, selected items with ids 3 and 7 named A and B produce "3,7" as the id
            // parameter and "A,B" as the text.
            var nodes = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            if (nodes.Any())
            {
                if (isCheckedMyCollect)
                {
                    paramInfo.CollectStyleId = string.Join(",", nodes.Select(t => t.Id));
                }
                else
                {
                    paramInfo.StyleId = string.Join(",", nodes.Select(t => t.Id));
                }

                selectText = string.Join(",", nodes.Select(t => t.Name));
            }
            ExecuteSelect?.Invoke(this, selectText);
        }

        /// <summary>
        /// 资源列表过滤
        /// </summary>
        /// <param name="clickNode"></param>
        public void ResListFilter(CommonModel clickNode)
        {
            // In dialog mode a click clears every item's selection and returns without refreshing
            // any list.
            if (IsShowDetermineBtn)
            {
                GlobalCache.RecordUserBehavior(BehaviorUid.StyleWin1);
                CoreUtil.ForEachEx(Items, t => t.SetSelected(false));
                return;
            }

            GlobalCache.RecordUserBehavior(BehaviorUid.Filter6);
            _selectedNode = clickNode;

            var dataTypeContent = GlobalCache.GetDataTypeContentPanel(DataType);
            // The refresh needs both the content panel and its image list content. If either is
            // null, the click only records the behavior.
            if (dataTypeContent == null) return;
            var iImageRes = dataTypeContent.GetImageListContent();
            if (iImageRes == null)
            {
                return;
            }
            iImageRes.RefreshImageList(false);
        }


        /// <summary>
        /// 重置按钮功能的值
        /// </summary>
        public void ResetValue()
        {
            // This clears only the selection flags and the reported text. ListParamInfo keeps its
            // ids until SetFilterParams runs again.
            CoreUtil.ForEachEx(Items, t => t.IsSelected = false);
            ExecuteSelect?.Invoke(this, "全部");
        }



        /// <summary>
        /// 置顶
        /// </summary>
        public void ClickTopmost()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.StyleWin3);
        }

        /// <summary>
        /// 点击关闭窗口按钮
        /// </summary>
        public void ClickCloseWindow()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.StyleWin4);
        }
        #endregion

        #region 打开视图

        /// <summary>
        /// 打开视图
        /// </summary>
        /// <param name="resInfos"></param>
        /// <param name="selStyleId"></param>
        /// <returns></returns>
        public static async Task<Tuple<bool, CommonModel>> OpenStyleView(List<ThingInfo> resInfos, DataType dataType, int selStyleId = -1)
        {
            StyleViewModel viewModel = null;
            try
            {
                // The permission check runs only when resources are passed. With resInfos null,
                // the dialog only picks a style.
                if (resInfos != null && PermissionUtil.IsCanOperate(dataType, OperateType.标记为其他类型, true) == false)
                {
                    return Tuple.Create(false, (CommonModel)null);
                }

                // Passing false opens the view in single-select dialog mode with the confirm
                // button.
                viewModel = new StyleViewModel(dataType, selStyleId, false);

                var input = new Dictionary<string, object>
                {
                    { "Width", 350},
                    { "Height", 250},
                    { "ResizeMode", ResizeMode.NoResize},
                };
                var result = await WindowUtil.ShowDialogAsync(viewModel, input);
                // A null result is handled the same way as false, as a cancelled dialog.
                if (result != true)
                {
                    return Tuple.Create(false, (CommonModel)null);
                }

                // With nothing selected this falls back to the first item, which is the -1 entry
                // once styles have loaded.
                var _selectedNode = viewModel.Items.FirstOrDefault(t => t.IsSelected) ?? viewModel.Items.First();
                if (resInfos == null)
                {
                    return Tuple.Create(true, _selectedNode);
                }

                // If the all-styles entry was chosen, the id sent is "-1".
                var editStyleId = _selectedNode.Id.ToString();
                var task = LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Style, editStyleId, resInfos.ToArray());
                WebResult webResult = await task;

                // Local records change only after the server accepts the batch. Only resources
                // that are local and have a source file are changed.
                if (webResult.IsOk)
                {
                    foreach (var resInfo in resInfos)
                    {
                        if (resInfo.IsLocalResAndHaveSourceFile() == false)
                        {
                            continue;
                        }
                        resInfo.ResDetailInfo.StyleId = editStyleId;
                        await MyAddDbUtil.ModifyRes(resInfo);
                    }
                }
                else
                {
                    // A failed batch is logged, but the method still returns true with the chosen
                    // node, so the tuple does not show the failure.
                    LogUtil.Logger.Error("批量设置样式失败：" + webResult.msg);
                }
                return Tuple.Create(true, _selectedNode);
            }
            finally
            {
                viewModel = null;
            }
        }
        #endregion

    }
}
