/*
 * Holds the light-and-atmosphere options of a desktop image-list filter, loaded through
 * GlobalCache, and turns the user's picks into filter parameters. SetFilterParams writes the
 * selected ids into ListParamInfo and reports their names through ExecuteSelect. ResetValue clears
 * every pick and reports null. ResListFilter asks the desktop content panel to refresh its image
 * list. Items must be filled by LoadData before selections mean anything.
 */
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.LightCase
{
    /// <summary>
    /// 灯光与氛围视图模型
    /// </summary>
    public class LightAtmosphereViewModel : ScreenEx
    {
        /// <summary>
        /// Fixed to Desktop; used both to load the options and to find the content panel.
        /// </summary>
        private readonly DataType _dataType = DataType.Desktop;

        private Action<object, string> _execteSelect;

        /// <summary>
        /// 类型
        /// </summary>
        private DataType DataType => _dataType;

        /// <summary>
        /// 通知
        /// </summary>
        public Action<object, string> ExecuteSelect 
        {
            get => _execteSelect;
            set => _execteSelect = value;
        }

        private ObservableCollection<CommonModel> _items;

        public ObservableCollection<CommonModel> Items
        {
            get => _items;
            set => Set(ref _items, value);
        }

        public LightAtmosphereViewModel()
        {
            Items = new ObservableCollection<CommonModel>();
        }

        /// <summary>
        /// 设置筛选参数
        /// </summary>
        /// <param name="paramInfo"></param>
        public void SetFilterParams(ListParamInfo paramInfo)
        {
            string desc = null;
            // Cleared first so that an empty selection leaves no earlier filter value behind.
            paramInfo.LightAtmosphere = null;

            HashSet<CommonModel> set = new HashSet<CommonModel>(from t in Items where t.IsSelected select t);

            if (set.Any())
            {
                // Ids 3 and 7 selected with names A and B give "3,7" here and "A,B" below.
                paramInfo.LightAtmosphere = string.Join<int>(",", from t in set select t.Id);
                desc = string.Join(",", from t in set select t.Name);
            }

            // desc stays null when nothing is selected.
            ExecuteSelect?.Invoke(this, desc);
        }

        /// <summary>
        /// 更新资源列表
        /// </summary>
        /// <param name="clickNode"></param>
        public void ResListFilter(CommonModel clickNode)
        {
            // Logged before the panel checks, so it is recorded even when no refresh happens.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter10);
            var dataType = GlobalCache.GetDataTypeContentPanel(DataType);

            if (dataType == null)
            {
                return;
            }

            var res = dataType.GetImageListContent();

            if (res == null)
            {
                return;
            }

            res.RefreshImageList();
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void ResetValue()
        {
            Items.ForEachEx(t=> 
            {
                t.IsSelected = false;
            });

            // Reports null, as an empty selection does, but leaves ListParamInfo untouched.
            ExecuteSelect?.Invoke(this, default);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();

            // Cleared before the await, so the old options are gone while loading; being async
            // void, callers cannot await completion.
            Items.Clear();

            var data = await GlobalCache.GetStyleListAsync(DataType, true);

            Items.AddRange(data);
        }
    }
}
