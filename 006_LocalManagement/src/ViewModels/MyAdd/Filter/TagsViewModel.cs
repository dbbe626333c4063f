/*
 * Lists tags for one data type, either every cached tag (add mode) or only the tags whose names
 * already belong to the given things (existing mode). The constructor gathers those names once.
 * LoadData forces add mode and starts the async load. ClickRadioButton reloads using whatever mode
 * is current. Each node built carries a delete action that removes it from Items, and a key
 * handler is attached to the view the first time it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    public class TagsViewModel : TagViewModel
    {
        private bool _isAddOperate;
        private string _description;

        /// <summary>
        /// If no things are passed, TagNames stays empty, so existing mode shows no tags. Names
        /// repeated across things are kept, which does not affect the Contains check.
        /// </summary>
        public TagsViewModel(DataType dataType,params ThingInfo[] thingInfos)
        {
            DataType = dataType;

            //计算已有的tag
            {
                Items = new ObservableCollection<TagNode>();
                TagNames = new List<string>();

                foreach (ThingInfo thingInfo in thingInfos)
                {
                    TagNames.AddRange(thingInfo.GetTagNames());
                }
            }
        }

        /// <summary>
        /// 是否是新增Tag操作
        /// </summary>
        public bool IsAddOperate
        {
            get => _isAddOperate;
            set => Set(ref _isAddOperate, value);
        }
       
        public string Description { get => _description; set => Set(ref _description, value); }

        /// <summary>
        /// 异步加载数据
        /// </summary>
        public override void LoadData()
        {
            IsAddOperate = true;
            LoadTagsAsync();
        }

        /// <summary>
        /// Search text, new-tag text and Items are cleared before the await, so the list is empty
        /// until the cache returns. Description is set before the await, but the mode is read again
        /// after it.
        /// </summary>
        private async void LoadTagsAsync()
        {
                SearchStr = null;
                NewTagText = null;
                Items.Clear();
                Description = IsAddOperate ? "新增" : "原有";

                var list = await GlobalCache.GetTagListAsync(DataType,false);

                if (IsAddOperate)
                {
                    foreach (TagNode tagNode in list)
                    {
                        // Only Id and Name are copied, so each new node gets this view model's
                        // delete action rather than the cached node's.
                        Items.Add(new TagNode(DataType) 
                        {
                            Id =tagNode.Id,
                            Name=tagNode.Name,
                            DeleteNodeAction=RemoveTagNode
                        });
                    }
                }
                else
                {
                    // A cached tag is kept when its name equals any collected name. For example,
                    // with names {"a","b"}, cached tags a, c keep only a.
                    foreach (TagNode tagNode in list.Where(IsExistingTag))
                    {
                        Items.Add(new TagNode(DataType) 
                        {
                            Id= tagNode.Id,
                            Name= tagNode.Name,
                            DeleteNodeAction= RemoveExistingTagNode 
                        });
                    }
                }
        }

        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            // Later view loads return here, so the key handler is attached only once.
            if (!isFirstLoadView)
            {
                return;
            }
            UserControl panel =(UserControl) view;
            // The helper receives this view model so key presses on the panel can act on these
            // tags.
            var numberKeyDownAction = new NewShortcutKeyUtil() { TagVm= this } ;
            panel.PreviewKeyDown += numberKeyDownAction.TagList_KeyDown;
        }

        //界面“select/append”按钮相关联的绑定
        public void ClickRadioButton()
        {
            LoadTagsAsync();
        }

        public override void ResListFilter(TagNode clickNode)
        {
            // A null node is stored as is, and the id then falls back to -1.
            ClickTagNode = clickNode;

            //当前点击的节点，因为可能没有node，所以以-1代替
            ClickTagNodeId = clickNode?.GetId() ?? -1; 
        }

        
        private void RemoveTagNode(TagNode e)
        {
            Items.Remove(e);
        }

        private bool IsExistingTag(TagNode e)
        {
            return TagNames.Contains(e.Name);
        }

        private void RemoveExistingTagNode(TagNode e) => Items.Remove(e);
    }
}
