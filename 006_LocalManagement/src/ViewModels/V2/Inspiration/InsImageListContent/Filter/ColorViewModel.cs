/*
 * Backs a colour filter for an image list with a fixed set of colour choices. Picking a colour
 * through SelectedItem records a user-behaviour event and asks the content panel for this view
 * model's DataType to refresh its image list. SetFilterParams later copies the chosen colour id
 * onto a caller-supplied parameter object and reports the display text through ExecuteSelect.
 * ResetValue clears the choice while the IsReseting flag suppresses that refresh. ColorInfo turns
 * colour strings into brushes, and an empty colour string marks the "all colours" entry.
 */
using PelneZa;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.Filter
{
    public class ColorViewModel : ScreenEx
    {
        #region  members

        /// <summary>
        /// Chooses which content panel RefreshDataSource looks up, so each instance refreshes only
        /// the list for its own data type.
        /// </summary>
        private readonly DataType dataType;
        /// <summary>
        /// True only during ResetValue, so clearing the selection there does not trigger a list
        /// refresh.
        /// </summary>
        private bool isReseting;
        private Action<object, string> executeSelect;
        private ObservableCollection<ColorInfo> items;
        private ColorInfo selectedItem;
        /// <summary>
        /// Static, so the call site is built once on first use and then shared by every instance.
        /// </summary>
        private static CallSite<Func<CallSite, object, object, object>> paramSetSite;

        #endregion  members

        #region construcotr

        public ColorViewModel(DataType dataType)
        {
            this.dataType = dataType;
            // Starts empty; LoadData fills it.
            Items = new ObservableCollection<ColorInfo>();
        }

        #endregion  construcotr

        #region  property

        /// <summary>
        /// 数据类型
        /// </summary>
        private DataType DataType { get { return dataType; } }

        private bool IsReseting { get { return isReseting; } set { isReseting = value; } }

        /// <summary>
        /// 点击选择时候的执行函数
        /// </summary>
        public Action<object, string> ExecuteSelect
        {
            get { return executeSelect; }
            set { executeSelect = value; }
        }

        /// <summary>
        /// 颜色集合
        /// </summary>
        public ObservableCollection<ColorInfo> Items
        {
            get { return items; }
            set
            {
                Set(ref items, value);
            }
        }

        public ColorInfo SelectedItem
        {
            get { return selectedItem; }
            set
            {
                SelectedItem_Set(value);
            }
        }

        /// <summary>
        /// The public setter always passes true; a false argument would store the value without
        /// recording behaviour or refreshing the list.
        /// </summary>
        private void SelectedItem_Set(ColorInfo value, bool changeSelectedItem = true)
        {
            Set(ref selectedItem, value);

            if (!changeSelectedItem) { return; }

            // Recorded even when the selection is cleared from ResetValue, because only
            // RefreshDataSource checks IsReseting.
            GlobalCache.RecordUserBehavior(BehaviorUid.Filter8);
            RefreshDataSource();
        }

        #endregion  property

        #region  Function

        private static string GetString(int id)
        {
            return ResourceHost.StringTable.paDV34NEFW(id);
        }

        public override void LoadData()
        {
            // Clearing first keeps repeated LoadData calls from duplicating entries.
            Items.Clear();
            // The id-0 entry has an empty colour string, so its ColorInfo gets IsAllColor set and
            // no brush. SetFilterParams also treats id 0 as no colour filter. The two entries with
            // a third string get a border brush of thickness 1.
            CoreUtil.AddRange(Items, new ColorInfo[]
            {
                new ColorInfo(0, GetString(34484), "", ""),
                new ColorInfo(5, GetString(34492), GetString(34500), ""),
                new ColorInfo(6, GetString(34518), GetString(34526), ""),
                new ColorInfo(7, GetString(34544), GetString(34552), ""),
                new ColorInfo(9, GetString(34570), GetString(34578), ""),
                new ColorInfo(8, GetString(34596), GetString(34606), ""),
                new ColorInfo(11, GetString(34624), GetString(34632), ""),
                new ColorInfo(10, GetString(34650), GetString(34658), ""),
                new ColorInfo(12, GetString(34676), GetString(34684), ""),
                new ColorInfo(13, GetString(34702), GetString(34710), ""),
                new ColorInfo(14, GetString(34728), GetString(34736), ""),
                new ColorInfo(15, GetString(34754), GetString(34764), ""),
                new ColorInfo(2, GetString(34782), GetString(34790), GetString(34808)),
                new ColorInfo(3, GetString(34826), GetString(34834), GetString(34808)),
                new ColorInfo(4, GetString(34852), GetString(34860), ""),
                new ColorInfo(1, GetString(34878), GetString(34886), "")
            });
        }

        /// <summary>
        /// Sets a member, named by a string-table entry, on whatever runtime type paramInfo has,
        /// through a dynamic binder call site.
        /// </summary>
        private static void SetParamMember(object paramInfo, object value)
        {
            if (paramSetSite == null)
            {
                paramSetSite = CallSite<Func<CallSite, object, object, object>>.Create(Binder.SetMember(CSharpBinderFlags.None, GetString(34904), typeof(ColorViewModel), new CSharpArgumentInfo[]
                {
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                    CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                }));
            }
            paramSetSite.Target(paramSetSite, paramInfo, value);
        }

        /// <summary>
        /// Clears the member first, so a colour set by an earlier call does not linger. With no
        /// selection or id 0, the member stays null and "全部" is reported. For example, a selected
        /// id of 5 sets the member to 5 and reports that entry's ColorText.
        /// </summary>
        public void SetFilterParams(object paramInfo)
        {
            var param = paramInfo;
            SetParamMember(param, null);
            var colorText = "全部";
            if (SelectedItem is not null && SelectedItem.ColorId != 0)
            {
                colorText = SelectedItem.ColorText;
                SetParamMember(param, SelectedItem.ColorId);
            }
            ExecuteSelect?.Invoke(this, colorText);
        }

        void RefreshDataSource()
        {
            // Skips the refresh while ResetValue is clearing the selection.
            if (IsReseting == true) return;

            var controlPanel = GlobalCache.GetDataTypeContentPanel(DataType);

            // No panel is registered for this data type, so there is nothing to refresh.
            if (controlPanel is null) return;

            controlPanel.GetImageListContent()?.RefreshImageList(false);
        }

        /// <summary>
        /// The order matters: the flag must be set before SelectedItem is cleared, so that the
        /// setter's refresh returns early. The callback then always reports "全部".
        /// </summary>
        public void ResetValue()
        {
            this.IsReseting = true;
            SelectedItem = null;
            this.IsReseting = false;
            ExecuteSelect?.Invoke(this, "全部");
        }

        #endregion  Function
    }

    /// <summary>
    /// Display data for one colour choice. Brushes are built once in the constructor from colour
    /// strings in the formats the WPF ColorConverter accepts.
    /// </summary>
    public class ColorInfo
    {
        private bool isAllColor;
        private int colorId;
        private string colorText;
        private System.Windows.Media.SolidColorBrush colorBrush;
        private System.Windows.Media.SolidColorBrush borderColorBrush;
        private int borderStrokeThickness;


        /// <summary>
        /// A null or empty color leaves ColorBrush null and sets IsAllColor. The border brush and a
        /// thickness of 1 are set only when borderColor is given; otherwise the thickness stays 0.
        /// </summary>
        public ColorInfo(int id, string colorName, string color, string borderColor = "")
        {
            this.ColorId = id;
            this.ColorText = colorName;
            if (!string.IsNullOrEmpty(color))
                this.ColorBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color));
            else
                this.IsAllColor = true;

            if (!string.IsNullOrEmpty(borderColor))
            {
                this.BorderColorBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(borderColor));
                this.BorderStrokeThickness = 1;
            }

        }



        public bool IsAllColor { get { return isAllColor; } set { isAllColor = value; } }
        public int ColorId { get { return colorId; } set { colorId = value; } }
        public string ColorText { get { return colorText; } set { colorText = value; } }
        public System.Windows.Media.SolidColorBrush ColorBrush { get { return colorBrush; } set { colorBrush = value; } }
        public System.Windows.Media.SolidColorBrush BorderColorBrush { get { return borderColorBrush; } set { borderColorBrush = value; } }
        public int BorderStrokeThickness { get { return borderStrokeThickness; } set { borderStrokeThickness = value; } }


    }
}
