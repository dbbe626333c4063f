using PelneZa;
using System;

namespace LocalManagement.Models
{
    public class CommonModel : NotifyBase
    {
        public CommonModel()
        {
        }

        /// <summary>
        /// An item with its id and text, whether it shows a button icon and whether it can be
        /// clicked, and the objects it carries.
        /// </summary>
        public CommonModel(int id, string name, bool isHaveBtnIcon = false, bool isCanBeClick = false, object data = null, object extraData = null)
        {
            this.id = id;
            this.name = name;
            this.isHaveBtnIcon = isHaveBtnIcon;
            this.isCanBeClick = isCanBeClick;
            this.data = data;
            this.extraData = extraData;
        }

        private bool isHaveBtnIcon;
        /// <summary>
        /// 是否显示按钮图标
        /// </summary>
        public bool IsHaveBtnIcon
        {
            get { return isHaveBtnIcon; }
            set { Set(ref isHaveBtnIcon, value); }
        }

        private bool isCanBeClick;
        /// <summary>
        /// 是否可点击
        /// </summary>
        public bool IsCanBeClick
        {
            get { return isCanBeClick; }
            set { Set(ref isCanBeClick, value); }
        }

        private int id;
        /// <summary>
        /// 编号
        /// </summary>
        public int Id
        {
            get { return id; }
            // Id, Data and ExtraData raise no change notification, so bound views do not refresh
            // when these are reassigned.
            set { id = value; }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { Set(ref name, value); }
        }

        private object data;
        /// <summary>
        /// 对象
        /// </summary>
        public object Data
        {
            get { return data; }
            set { data = value; }
        }

        private object extraData;
        /// <summary>
        /// 附加数据
        /// </summary>
        public object ExtraData
        {
            get { return extraData; }
            set { extraData = value; }
        }

        /// <summary>
        /// 选中操作
        /// </summary>
        public Action<CommonModel> SelectAction { get; set; }
        private bool isSelected;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                Set(ref isSelected, value);
                if (ignorePropertyChange)
                    return;
                // Runs after every assignment not made through SetSelected, even one with an
                // unchanged value, because Set's result is not checked.
                SelectAction?.Invoke(this);
            }
        }

        private bool isEnabled;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { Set(ref isEnabled, value); }
        }

        /// <summary>
        /// Only SelectAction is suppressed by this flag. Set runs first, so PropertyChanged is
        /// still raised and bindings still update.
        /// </summary>
        private bool ignorePropertyChange = false;
        /// <summary>
        /// 设置选中状态值-不触发选中事件
        /// </summary>
        /// <param name="value"></param>
        public void SetSelected(bool value)
        {
            ignorePropertyChange = true;
            IsSelected = value;
            ignorePropertyChange = false;
        }
    }
}
