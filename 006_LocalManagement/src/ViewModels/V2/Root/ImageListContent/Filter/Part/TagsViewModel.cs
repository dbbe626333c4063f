/*
 * Builds a tag list for adding tags to, or removing tags from, a set of things or inspirations.
 * The constructors gather the tag names of the given items into TagNames. LoadData switches to add
 * mode and fills Items, and ClickRadioButton refills it for whichever mode IsAddOperate holds. Add
 * mode lists every cached tag of DataType, while remove mode lists only cached tags whose names
 * the items carry. Each node's delete action takes it out of Items.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Inspiration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// 标签编辑器
    /// </summary>
    public class TagsViewModel : TagViewModel
    {
        /// <summary>
        /// Appends every tag name of each thing to TagNames, keeping duplicates; with no things
        /// TagNames stays empty, so remove mode would list no tags.
        /// </summary>
        public TagsViewModel(DataType dataType, params ThingInfo[] thingInfos)
        {
            DataType = dataType;
            DisplayName = (string)GetLocalizedText(31918);
            Items = new ObservableCollection<TagNode>();
            TagNames = new List<string>();
            for (int i = 0; i < thingInfos.Length; i++)
            {
                var item = thingInfos[i];
                TagNames.AddRange(item.GetTagNames());
            }
        }

        /// <summary>
        /// Same gathering as the other constructor, but reads the names from inspiration items.
        /// </summary>
        public TagsViewModel(DataType dataType, params InspirationInfo[] inspirationInfos)
        {
            DataType = dataType;
            DisplayName = (string)GetLocalizedText(31918);
            Items = new ObservableCollection<TagNode>();
            TagNames = new List<string>();
            for (int i = 0; i < inspirationInfos.Length; i++)
            {
                var item = inspirationInfos[i];
                TagNames.AddRange(item.GetTagNames());
            }
        }

        /// <summary>
        /// True lists all tags to add; false lists only the tags the given items already have, to
        /// remove.
        /// </summary>
        private bool isAddOperate;

        public bool IsAddOperate
        {
            get => isAddOperate;
            set => Set(ref isAddOperate, value);
        }

        private string description;

        public string Description
        {
            get => description;
            set => Set(ref description, value);
        }

        public override void LoadData()
        {
            // Every load starts in add mode, whatever mode was used before.
            IsAddOperate = true;

            LoadTags();
        }

        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);
        }

        public void ClickRadioButton()
        {
            // Rebuilds the list for the value IsAddOperate holds when the click arrives.
            LoadTags();
        }
        private async void LoadTags()
        {
            // Resets the search and new-tag text and empties Items before the awaited fetch, so
            // the list is blank until the cache returns.
            SearchStr = null;
            NewTagText = null;

            Items.Clear();

            if (IsAddOperate)
            {
                Description = LanguageManager.GetValue("Add");
            }
            else
            {
                Description = LanguageManager.GetValue("Remove");
            }

            var searchResult = await GlobalCache.GetTagListAsync(DataType, false);
            if (IsAddOperate)
            {
                foreach (var item in searchResult)
                {
                    Items.Add(new TagNode(DataType)
                    {
                        Id = item.Id,
                        Name = item.Name,
                        DeleteNodeAction = DeleteNode
                    });
                }
            }
            else
            {
                // Keeps a tag only on an exact name match; with TagNames {"red","blue"} and cached
                // tags red and green, only red is listed.
                foreach (var item in searchResult.Where(ContainsTagName))
                {
                    Items.Add(new TagNode(DataType)
                    {
                        Id = item.Id,
                        Name = item.Name,
                        DeleteNodeAction = DeleteSelectedNode
                    });
                }
            }
        }
        public override void ResListFilter(TagNode clickNode)
        {
            ClickTagNode = clickNode;
            // A null click is stored with id -1.
            ClickTagNodeId = clickNode == null ? -1 : clickNode.GetId();
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="e"></param>
        private void DeleteNode(TagNode e)
        {
            Items.Remove(e);
        }
        /// <summary>
        /// 包含当前节点
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool ContainsTagName(TagNode e)
        {
            return TagNames.Contains(e.Name);
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="e"></param>
        private void DeleteSelectedNode(TagNode e)
        {
            Items.Remove(e);
        }

        /// <summary>
        /// Returns the table entry for the given number as an object, which callers cast to string.
        /// </summary>
        internal static object GetLocalizedText(int e)
        {
            return ResourceHost.StringTable.paDV34NEFW(e);
        }
    }
}
