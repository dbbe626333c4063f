/*
 * Shows the list of data types in two lists, visible and hidden. LoadData fills both lists from
 * SortDataTypeViewModel.ReadDataTypeList and then selects the entry that matches
 * AppViewModel.CurrentDataType. The two selection setters clear each other, so at most one list
 * shows a non-null selection set through them. Clicking an item closes the sort popup, asks the
 * global service to show a main view for that type, waits, re-syncs the selection and records a
 * behavior entry. SortDataTypeList opens a sort window with this instance passed in, and the
 * panel-hide flag is mirrored onto the shared AppViewModel.
 */
using LocalManagement.Utils;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.Home
{
    /// <summary>
    /// 数据类型的视图模型
    /// </summary>
    public class TypeViewModel : ScreenEx
    {
        /// <summary>
        /// App视图模型
        /// </summary>
        private readonly AppViewModel AppViewModel;

        /// <summary>
        /// 项集合
        /// </summary>
        private ObservableCollection<TypeModel> items;
        /// <summary>
        /// 隐藏项集合
        /// </summary>
        private ObservableCollection<TypeModel> hideItems;
        /// <summary>
        /// 项对象
        /// </summary>
        private TypeModel selectedItem;
        /// <summary>
        /// 隐藏项
        /// </summary>
        private TypeModel selectedHideItem;
        /// <summary>
        /// 是否打开排序面板，指示小拉条
        /// </summary>
        private bool isOpenPopup;
        /// <summary>
        /// 是否隐藏分类面板
        /// </summary>
        private bool isHideClassifyPanel;

        public TypeViewModel(AppViewModel appViewModel)
        {
            // The shared app view model supplies the current data type for selection matching and
            // receives the panel-hide flag.
            AppViewModel = appViewModel;
            // Both lists start empty because LoadData only appends to them with AddRange and never
            // replaces them.
            items = new ObservableCollection<TypeModel>();
            hideItems = new ObservableCollection<TypeModel>();
        }

        /// <summary>
        /// 项集合
        /// </summary>
        public ObservableCollection<TypeModel> Items
        {
            get => items;
            set => Set(ref items, value, nameof(Items));
        }
        /// <summary>
        /// 隐藏项集合
        /// </summary>
        public ObservableCollection<TypeModel> HideItems
        {
            get => hideItems;
            set => Set(ref hideItems, value, nameof(HideItems));
        }
        /// <summary>
        /// 项对象
        /// </summary>
        public TypeModel SelectedItem
        {
            get => selectedItem;
            // A non-null value clears the hidden-list selection, so the two lists never both
            // highlight an item. Assigning null leaves the other selection untouched.
            set { Set(ref selectedItem, value, nameof(SelectedItem)); if (value is not null) Set(ref selectedHideItem, null, nameof(SelectedHideItem)); }
        }
        /// <summary>
        /// 隐藏项
        /// </summary>
        public TypeModel SelectedHideItem
        {
            get => selectedHideItem;
            // Mirror of SelectedItem: a non-null hidden selection clears the visible one.
            set { Set(ref selectedHideItem, value, nameof(SelectedHideItem)); if (value is not null) Set(ref selectedItem, null, nameof(SelectedItem)); }
        }
        /// <summary>
        /// 是否打开排序面板
        /// </summary>
        public bool IsOpenPopup { get => isOpenPopup; set => Set(ref isOpenPopup, value, nameof(IsOpenPopup)); }
        /// <summary>
        /// 是否隐藏分类面板
        /// </summary>
        public bool IsHideClassifyPanel { get => isHideClassifyPanel; set { Set(ref isHideClassifyPanel, value, nameof(IsHideClassifyPanel)); AppViewModel.IsHideClassifyPanel = value; } }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            //执行方法
            base.LoadData();

            //读取数据类型集合
            var (dataTypeList, hideDataTypeList) = SortDataTypeViewModel.ReadDataTypeList();
            //绑定节点标题
            Items.AddRange(dataTypeList);
            //绑定隐藏的节点标题
            HideItems.AddRange(hideDataTypeList);
            //设置选中项
            SetSelectedItem();
        }

        /// <summary>
        /// 设置选中项
        /// </summary>
        public void SetSelectedItem()
        {
            //获取当前的选项
            var item = Items.FirstOrDefault(e => e.DataType == AppViewModel.CurrentDataType);
            // The visible list takes priority. If the current type is in Items, the hidden list is
            // not searched.
            if (item is not null) { SelectedItem = item; return; }

            //获取当前的选项
            item = HideItems.FirstOrDefault(e => e.DataType == AppViewModel.CurrentDataType);
            // When the type is in neither list, this assigns null. Because the setter only clears
            // SelectedItem for non-null values, any existing SelectedItem stays as it was.
            SelectedHideItem = item;
        }

        /// <summary>
        /// 是否能打开排序界面
        /// </summary>
        public bool CanOpenPopup()
        {
            // Guard for OpenPopup that returns false while the popup is already open.
            return !IsOpenPopup;
        }
        /// <summary>
        /// 打开排序界面
        /// </summary>
        public void OpenPopup()
        {
            //是否打开排序面板
            IsOpenPopup = true;
        }
        /// <summary>
        /// 切换到数据类型对应的主界面
        /// </summary>
        private void ShowMainView(TypeModel obj)
        {
            // The main view is requested by the string key "ShowMainView", and each call builds a
            // new MainViewModel for the clicked item's data type.
            GlobalInfo.Service.Invoke("ShowMainView", new MainViewModel(obj.DataType));
        }
        /// <summary>
        /// 鼠标左键按下项目节点
        /// </summary>
        public async void MouseLeftButtonDown(TypeModel obj)
        {
            //关闭隐藏项的排序面板
            IsOpenPopup = false;

            //收藏或移除收藏每日推荐数据
            ShowMainView(obj);

            //等待一点时间，目的是让隐藏项的排序面板顺畅的关闭
            await Task.Delay(500);
            //设置选中项
            var item = Items.FirstOrDefault(e => e.DataType == AppViewModel.CurrentDataType);
            // After the delay, selection follows AppViewModel.CurrentDataType rather than the
            // clicked item. Unlike SetSelectedItem, a miss here leaves the current selection as it
            // is.
            if (item is not null) SelectedItem = item;

            //设置选中项
            item = HideItems.FirstOrDefault(e => e.DataType == AppViewModel.CurrentDataType);
            // This check runs even after a match in Items. If a type appeared in both lists, this
            // assignment would win and clear SelectedItem through the setter.
            if (item is not null) SelectedHideItem = item;

            //记录行为
            BehaviorHelper.Record(string.Format("{0}:{1}", BehaviorUid.ResDataType.ToString(), obj.DataType));
        }
        /// <summary>
        /// 排序数据类型列表
        /// </summary>
        public void SortDataTypeList()
        {
            //安排更新常用按钮的工作
            BehaviorHelper.Record(BehaviorUid.SetFrequentlyUsedDataTypeBtn.ToString());

            //打开窗口
            new WindowManager().ShowWindowAsync(new SortDataTypeViewModel(this), null, new Dictionary<string, object> { ["Width"] = 326, ["Height"] = 490 });
        }
    }
}
