/*
 * Provides a style picker that works either as a multi-select filter panel or as a single-pick
 * dialog, loading its entries from the global style cache for one data type. In filter mode, a
 * click records the clicked entry, asks the app's list view model to refilter and logs the click.
 * SetFilterParams turns the current selection into comma-joined ids on the list parameters, plus
 * display text for ExecuteSelect. The static OpenStyleView shows the dialog and, when resources
 * are given, applies the chosen style to them through the API and the local database.
 */
using Caliburn.Micro;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Views.MyAdd;
using PelneZa;
using PelneZa.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.Enums;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    public class StyleViewModel : ScreenEx
    {
        // 本地对象类型
        private readonly DataType _dataType;

        public StyleViewModel(DataType dataType, int selStyleId = -1, bool isMultipleSelect = true)
        {
            DisplayName = "全部";
            _dataType = dataType;
            Items = new ObservableCollection<CommonModel>();
            _selStyleId = selStyleId;
            // A single-select instance is the dialog form, so the confirm button is shown only
            // when multiple selection is off.
            IsShowDetermineBtn = !isMultipleSelect;
        }

        private DataType DataType => _dataType;

        public Action<object, string> ExecuteSelect { get; set; }

        // 本地的样式ID
        private readonly int _selStyleId;

        private int SelStyleId => _selStyleId;

        private CommonModel _selectItems;
        private CommonModel SelectItems
        {
            get => _selectItems;
            set => _selectItems = value;
        }


        private ObservableCollection<CommonModel> _items;
        public ObservableCollection<CommonModel> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }


        private bool _isShowDetermineBtn;

        /// <summary>
        /// 显示确认按钮
        /// </summary>
        public bool IsShowDetermineBtn
        {
            get => _isShowDetermineBtn;
            set => Set(ref _isShowDetermineBtn, value);
        }



        public override async void LoadData()
        {
            Items.Clear();
            var r = GlobalCache.GetStyleListAsync(DataType, true);
            var list = await r;
            CoreUtil.AddRange(Items, list);
            // In filter mode, or when no styles came back, no "全部" entry is added and nothing is
            // preselected.
            if (!list.Any()) return;
            if (!IsShowDetermineBtn) return;

            Items.Insert(0, new CommonModel( -1, "全部"));
            // The default selStyleId of -1 matches the inserted "全部" entry, because its id is -1.
            // An unknown id falls back to the first entry, which is also that entry.
            var defItem = Items.FirstOrDefault(IsSelected) ?? Items.First();
            defItem.IsSelected = true;
        }


        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string txt = "全部";
            // Both targets are cleared first, so only the one chosen below carries ids; the other
            // stays null.
            paramInfo.StyleId = null;
            paramInfo.LightAtmosphere = null;

            var items = new HashSet<CommonModel>(Items.Where(t => t.IsSelected));
            // The last clicked entry is toggled against its current flag: it is removed if it
            // reports selected and added otherwise. It is then cleared so that the toggle applies
            // only once per click.
            if (SelectItems != null)
            {
                if (SelectItems.IsSelected)
                {
                    items.Remove(SelectItems);
                }
                else
                {
                    items.Add(SelectItems);
                }

                SelectItems = null;
            }

            // Selecting all entries, like selecting none, leaves both parameters null and the text
            // "全部". For example, with entries 1, 2 and 3 and only 1 and 2 selected, the ids become
            // "1,2" and the names are joined with ";".
            if (items.Count < Items.Count)
            {
                // 半选中状态
                if (items.Any())
                {
                    var s = string.Join(",", items.Select(t => t.Id));
                    // Light resources send the ids as LightAtmosphere; every other type sends them
                    // as StyleId.
                    if (DataType == DataType.Light)
                    {
                        paramInfo.LightAtmosphere = s;
                    }
                    else
                    {
                        paramInfo.StyleId = s;
                    }

                    txt = string.Join(";", items.Select(t => t.Name));
                }
            }

            ExecuteSelect?.Invoke(this, txt);
        }

        /// <summary>
        /// 根据选择的节点过滤资源
        /// </summary>
        /// <param name="clickNode"></param>
        public void ResListFilter(CommonModel clickNode)
        {
            // In dialog mode a click only clears all flags through SetSelected. No filtering or
            // logging takes place.
            if (IsShowDetermineBtn)
            {
                // 还原样式信息
                Items.ForEachEx(t => t.SetSelected(false));
                return;
            }

            // Stored here so that the next SetFilterParams call can account for this click.
            SelectItems = clickNode;

            var appVM = GlobalCache.GetAppViewModel(DataType);
            if (appVM != null)
            {
                appVM.MyAddListViewModel.ResListFilter();
            }

            BehaviorHelper.Record($"{BehaviorUid.StyleFilterView.GetDescription()}-{clickNode.Id}");
        }


        /// <summary>
        /// 重置值
        /// </summary>
        public void ResetValue()
        {
            // Only the flags are cleared. The list parameters keep their values until
            // SetFilterParams runs again.
            Items.ForEachEx(t => t.IsSelected = false);
            ExecuteSelect?.Invoke(this, "全部");
        }

        private bool IsSelected(CommonModel e) => e.Id == SelStyleId;


        /// <summary>
        /// 批量添加样式
        /// </summary>
        /// <param name="resInfos"></param>
        /// <param name="dataType"></param>
        /// <param name="selStyleId"></param>
        /// <returns>(是否添加成功，添加完成后的样式实例信息)</returns>
        public static async Task<Tuple<bool, CommonModel>> OpenStyleView(List<ThingInfo> resInfos, DataType dataType, int selStyleId = -1)
        {
            // The permission check applies only when resources will be modified. With null
            // resources, the dialog acts as a pure picker.
            if (resInfos != null &&
                !PermissionUtil.IsCanOperate(dataType, OperateType.Modify, true))
            {
                return new Tuple<bool, CommonModel>(false, null);
            }

            var vm = new StyleViewModel(dataType, selStyleId, false);

            var wr = await new WindowManager().ShowDialogAsync(vm, null, new Dictionary<string, object>()
            {
                ["Width"] = 340, 
                ["Height"] = 240, 
                ["ResizeMode"] = System.Windows.ResizeMode.NoResize,
                ["Title"] = "添加样式", 
            });

            if (wr != true)
            {
                return new Tuple<bool, CommonModel>(false, null);
            }

            // No style list came back (no server): nothing to pick, as Cancel.
            if (!vm.Items.Any())
            {
                return new Tuple<bool, CommonModel>(false, null);
            }

            // Falls back to the first item when nothing is selected.
            var selItem = vm.Items.FirstOrDefault(t => t.IsSelected) ?? vm.Items.First();
            // Picker mode returns the chosen entry without calling the API.
            if (resInfos == null)
            {
                return new Tuple<bool, CommonModel>(true, selItem);
            }

            var styleId = selItem.Id.ToString();

            // The chosen id is sent as text, so picking the "全部" entry sends "-1".
            var r = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().BatchSetResInfoAsync(ResEditType.Style, styleId, resInfos.ToArray());

            if (!r.IsOk)
            {
                GlobalInfo.Tip.ShowCenterTip("新增样式失败，原因：" + r.msg);
                // A failed API call still returns true with the chosen entry, after the reason is
                // shown in a tip.
                return new Tuple<bool, CommonModel>(true, selItem);
            }

            foreach (var resInfo in resInfos)
            {
                // Only local resources that have a source file get the new style id written to
                // their details and saved to the local database, one at a time.
                if (resInfo.IsLocalResAndHaveSourceFile())
                {
                    resInfo.ResDetailInfo.StyleId = styleId;

                    // 修改本地库信息
                    await MyAddDbUtil.ModifyRes(new[] { resInfo });
                }
            }

            return new Tuple<bool, CommonModel>(true, selItem);
        }
    }
}
