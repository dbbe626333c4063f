/*
 * Holds one selectable item: an id, a name, two untyped data slots and a callback. Assigning
 * IsSelected runs SelectAction with the item itself. SetSelected changes the selection without
 * running that callback, because it sets the _firstChanged flag only for the duration of its call.
 */
using PelneZa;
using System;

namespace FirstPage.Model
{
    public partial class CommonModel:NotifyBase
    {
        private int _id;
        /// <summary>
        /// 唯一id
        /// </summary>
        public int Id { get => _id; set => _id = value; }
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get => _name; set => Set(ref _name, value); }

        private object _data;
        /// <summary>
        /// 数据
        /// </summary>
        public object Data { get => _data; set => _data = value; }

        private object _extraData;
        /// <summary>
        /// 额外数据
        /// </summary>
        public object ExtraData { get => _extraData; set => _extraData = value; }

        private Action<CommonModel> _selectAction;
        /// <summary>
        /// 操作
        /// </summary>
        public Action<CommonModel> SelectAction { get => _selectAction; set => _selectAction = value; }

        /// <summary>
        /// True only while SetSelected is assigning IsSelected; the setter checks it to skip
        /// SelectAction.
        /// </summary>
        private bool _firstChanged;

        private bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // SelectAction runs after Set on every assignment, even when the value is
                // unchanged, because Set's result isn't checked. A null callback is simply
                // skipped.
                Set(ref _isSelected, value);
                if (SelectAction != null) {

                    if (!_firstChanged)
                    {
                        SelectAction(this);
                    }
                }
                
            }
        }

        private bool _isEnabled;
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }

        /// <summary>
        /// 设置是否选中
        /// </summary>
        /// <param name="value"></param>
        public void SetSelected(bool value)
        {
            // Raising the flag before the assignment and clearing it after makes this a silent
            // update: the property still goes through Set, but SelectAction is not called.
            _firstChanged = true;
            IsSelected = value;
            _firstChanged = false;
        }
    }
}
