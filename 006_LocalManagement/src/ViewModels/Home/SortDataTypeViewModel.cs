/*
 * Backs a screen where the user reorders data types by drag and drop and keeps that order across
 * runs. The constructor takes the parent type view model, and LoadData copies its shown and hidden
 * items into two local lists. A mouse press starts a drag carrying the pressed item. A drop swaps
 * the data types of the dragged item and the target item, asks the parent to refresh its
 * selection, and saves both lists as one "TypeSort" config value. ReadDataTypeList parses that
 * value back, falling back to a fixed default split.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.Home
{
    public class SortDataTypeViewModel : ScreenEx
    {
        /// <summary>
        /// 父ViewModel
        /// </summary>
        private readonly TypeViewModel typeVm;

        private ObservableCollection<TypeModel> showItems;
        private ObservableCollection<TypeModel> hideItems;

        public SortDataTypeViewModel(TypeViewModel typeVm)
        {
            this.typeVm = typeVm;
            DisplayName = "类型管理";
            ShowItems = new ObservableCollection<TypeModel>();
            HideItems = new ObservableCollection<TypeModel>();
        }

        public TypeViewModel TypeVm => typeVm;

        public ObservableCollection<TypeModel> ShowItems
        {
            get => showItems;
            set => Set(ref showItems, value);
        }

        public ObservableCollection<TypeModel> HideItems
        {
            get => hideItems;
            set => Set(ref hideItems, value);
        }

        public override void LoadData()
        {
            base.LoadData();
            // AddRange appends rather than replaces, so calling LoadData twice would list each
            // item twice.
            ShowItems.AddRange(TypeVm.Items);
            HideItems.AddRange(TypeVm.HideItems);
        }

        public void OnMouseLeftButtonDown(object sender, TypeModel item)
        {
            // The drag format is the runtime type's full name, and OnDrop reads it back under
            // TypeModel's full name.
            DragDrop.DoDragDrop((FrameworkElement)sender, new DataObject(item.GetType(), item), DragDropEffects.Copy);
        }

        public void OnDrop(object sender, DragEventArgs e, TypeModel dropItem)
        {
            TypeModel item = e.Data.GetData(typeof(TypeModel).FullName) as TypeModel;
            // A drag whose data is not a TypeModel under that format is ignored.
            if (item == null)
            {
                return;
            }
            // Both types are read before either SetInfo call, so neither call sees a value changed
            // by the other. The two models stay where they are in their lists while their types
            // trade places.
            DataType itemType = item.DataType;
            DataType dataType = dropItem.DataType;
            item.SetInfo(dataType);
            dropItem.SetInfo(itemType);
            TypeVm.SetSelectedItem();
            RefreshItemsSort();
        }

        /// <summary>
        /// 调整了顺序，需要保存到文件
        /// </summary>
        private void RefreshItemsSort()
        {
            var builder = new StringBuilder();
            // Saves as "shown@hidden" with enum values joined by commas. For example, shown values
            // 1 and 2 and hidden value 3 give "1,2@3".
            var kvs = ShowItems.Select(t => (int)t.DataType);
            builder.Append(string.Join(",", kvs));
            builder.Append("@");
            kvs = HideItems.Select(t => (int)t.DataType);
            builder.Append(string.Join(",", kvs));

            var sortElem = new XElement("TypeSort");
            sortElem.Value = builder.ToString();
            GlobalCache.LocalPluginConfig.SetElement(sortElem);
        }

        public static Tuple<List<TypeModel>, List<TypeModel>> ReadDataTypeList()
        {
            var allDatas = new List<TypeModel>
            {
                new TypeModel(DataType.Model),
                new TypeModel(DataType.Material),
                new TypeModel(DataType.Light),
                new TypeModel(DataType.Texture),
                new TypeModel(DataType.SU),
                new TypeModel(DataType.LightCase),
            };
            // Defaults: the first four types are shown and the remaining two hidden, used
            // whenever the saved value is missing, malformed or fails to parse.
            var showItems = allDatas.Take(4).ToList();
            var hideItems = allDatas.Skip(4).ToList();
            try
            {
                var root = GlobalCache.LocalPluginConfig.GetElement("TypeSort");
                string value = root?.Value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    return Tuple.Create(showItems, hideItems);
                }

                string[] strs = value.Split(new char[] { '@' }, StringSplitOptions.None);
                // Exactly one '@' is accepted, and the shown part must hold exactly four ids; the
                // hidden part's count is not checked.
                if (strs.Length != 2)
                {
                    return Tuple.Create(showItems, hideItems);
                }
                string[] showKVs = strs.First().Split(new char[] { ',' }, StringSplitOptions.None);
                string[] hideKVs = strs.Last().Split(new char[] { ',' }, StringSplitOptions.None);
                if (showKVs.Length != 4)
                {
                    return Tuple.Create(showItems, hideItems);
                }

                #region 支持用户取消更改

                // 存储显示的项
                var tmpShows = new List<TypeModel>();
                // 存储隐藏的项
                var tmpHides = new List<TypeModel>();

                #region 先添加显示的项

                foreach (string tid in showKVs)
                {
                    // A non-numeric or empty id makes long.Parse throw, and an id matching no type
                    // makes First throw. Both land in the catch, which returns the defaults.
                    var dataType = (DataType)long.Parse(tid);
                    tmpShows.Add(allDatas.First(t => t.DataType == dataType));
                }

                #endregion

                #region 再添加隐藏的项

                foreach (string tid in hideKVs)
                {
                    var dataType = (DataType)long.Parse(tid);
                    // An id listed twice adds the same instance twice.
                    tmpHides.Add(allDatas.First(t => t.DataType == dataType));
                }

                //  如果用户取消了更改，那么可能存在显示和隐藏不完整，所以需要添加到容器里
                foreach (var t in allDatas.Where(t => !tmpShows.Contains(t) && !tmpHides.Contains(t)))
                {
                    tmpHides.Add(t);
                }

                #endregion
                return Tuple.Create(tmpShows, tmpHides);
                #endregion
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error("加载隐藏类型有问题", ex);
                return Tuple.Create(showItems, hideItems);
            }

        }
    }
}
