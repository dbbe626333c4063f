/*
 * Holds one collection tag for display, with hooks that run when a rename or a delete ends. By
 * default, ending a rename sends the new name for CurrentTag to WebCache as an update.
 */
using PelneZa.Models;
using System;

namespace PelneZa.ViewModels
{
    public class TagInfo : NotifyBase
    {
        public TagInfo()
        {
            // Assigned here so a rename is saved unless a caller replaces EndRename.
            EndRename = RenameTag;
        }

        /// <summary>
        /// 结束编辑后的Action
        /// </summary>
        public Action<string> EndRename { get; set; }

        /// <summary>
        /// 删除后的Action
        /// </summary>
        public Action<TagInfo> EndDel { get; set; }

        public CollectTagInfo CurrentTag { get; set; }

        //是否是编辑状态
        public bool IsEdit { get; set;} = true;

        private async void RenameTag(string newName)
        {
            // CurrentTag must be set before a rename ends; the returned tag is not used.
            var tag = await WebCache.Create().UpdateTag(new DataPost()
            {
                tagId = CurrentTag.TagId,
                tagName = newName,
                type=DataType.collecttag
            });
        }

        /// <summary>
        /// Written through NotifyBase.Set, unlike IsEdit, which is a plain property.
        /// </summary>
        public bool IsShow { get => _isShow; set => Set(ref _isShow, value); }
        private bool _isShow = true;
    }
}
