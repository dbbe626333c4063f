/*
 * Models a tag as a renamable tree node whose rename completion either creates the tag through
 * MyAddApi or edits it. The constructor installs an EndRename callback that branches on Id: a node
 * without an Id is treated as new. For a new node, a non-empty name calls AddTagAsync and stores
 * the returned id; an empty name or a failed add invokes DeleteNodeAction instead. A node that has
 * an Id calls EditTagAsync only when the name actually changed. Static helpers join tag names into
 * a comma-separated string and split such a string back into a list.
 */
using PelneZa;

using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;

using System;
using System.Collections.Generic;
using System.Windows;

namespace LocalManagement.Models
{
    /// <summary>
    /// 标签节点
    /// </summary>
    public class TagNode : NotifyBase, IRenameNode
    {
        #region Id
        private int? id;
        /// <summary>
        /// id
        /// </summary>
        public int? Id
        {
            get => id;
            set => id = value;
        }
        #endregion

        #region DataType
        private readonly DataType dataType;
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType => dataType;
        #endregion

        #region EndRename
        private Action<string> endRename;
        /// <summary>
        /// Action:结束重命名,输入新命名
        /// </summary>
        public Action<string> EndRename
        {
            get => endRename;
            set => endRename = value;
        }
        #endregion

        #region DeleteNodeAction
        private Action<TagNode> deleteNodeAction;
        /// <summary>
        /// Action:删除标签节点
        /// </summary>
        public Action<TagNode> DeleteNodeAction
        {
            get => deleteNodeAction;
            set => deleteNodeAction = value;
        }
        #endregion

        #region Name
        private string name;
        /// <summary>
        /// 节点名称
        /// </summary>
        public string Name
        {
            get => name;
            set
            { Set(ref name, value); }
        }
        #endregion

        #region IsShow
        private bool isShow;
        /// <summary>
        /// 是否显示节点
        /// </summary>
        public bool IsShow
        {
            get => isShow;
            set
            { Set(ref isShow, value); }
        }
        #endregion

        #region IsSelected
        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            { Set(ref isSelected, value); }
        }
        #endregion

        #region IsRename
        private bool isRename;
        /// <summary>
        /// 是否重命名
        /// </summary>
        public bool IsRename
        {
            get => isRename;
            set
            { Set(ref isRename, value); }
        }
        #endregion


        public TagNode(DataType dataType)
        {
            // The callback is an async lambda stored as Action<string>, so callers cannot await
            // it; Id and Name change only after the API call completes.
            EndRename = async (newName) =>
            {
                // A null Id marks a node that exists only locally and has not been saved yet.
                if (Id == null)
                {
                    if (!string.IsNullOrEmpty(newName))
                    {
                        var addRes = await MyAddApi.GetMyAddApi().AddTagAsync(DataType, newName);
                        if (addRes.IsOk)
                        {
                            Id = addRes.data;
                            Name = newName;
                            return;
                        }
                        // Execution falls through after the message, so a failed add also removes
                        // the node.
                        MessageBox.Show(Application.Current.MainWindow, "添加标签失败:" + addRes.msg, null);
                    }
                    // If no DeleteNodeAction is set, the unsaved node simply stays.
                    DeleteNodeAction?.Invoke(this);
                    return;
                }
                // For an already saved node, a blank name cancels the rename and keeps the old
                // name rather than deleting anything.
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return;
                }
                // The comparison is case-sensitive, so changing "tag" to "Tag" still sends an
                // edit.
                if (!string.Equals(Name, newName))
                {
                    IMyAddApi addApi = MyAddApi.GetMyAddApi();
                    // Id is non-null on this path, so GetId returns the real id here, never -1.
                    var editRes = await addApi.EditTagAsync(GetId(), newName);
                    if (editRes.IsOk)
                    {
                        Name = newName;
                    }
                    else
                    {
                        MessageBox.Show(Application.Current.MainWindow, "修改标签失败:" + editRes.msg, null);
                    }
                }
            };
            IsShow = true;
            this.dataType = dataType;
        }

        /// <summary>
        /// Passing a non-null id makes a later EndRename take the edit path instead of the add
        /// path.
        /// </summary>
        public TagNode(DataType dataType, int? id, string name) : this(dataType)
        {
            Id = id;
            Name = name;
        }
        /// <summary>
        /// 获取标签ID,若无返回-1
        /// </summary>
        /// <returns></returns>
        public int GetId()
        {
            // -1 is returned for unsaved nodes.
            int? id = Id;
            if (id == null)
            {
                return -1;
            }
            return (int)Id;
        }

        /// <summary>
        /// For example, ["a", "b"] becomes "a,b"; SplitTagName reverses this.
        /// </summary>
        public static string MergeTagName(IEnumerable<string> tagNames)
        {
            return string.Join(",", tagNames);
        }

        public static List<string> SplitTagName(string tagNamesStr)
        {
            List<string> tagNames = new List<string>();
            // Null or blank input yields an empty list, never null.
            if (string.IsNullOrWhiteSpace(tagNamesStr))
            {
                return tagNames;
            }
            // Pieces are not trimmed; empty and whitespace-only pieces are dropped, so "a,,b, "
            // yields ["a", "b"].
            var tagNameArr = tagNamesStr.Split(new[] { ',' }, StringSplitOptions.None);
            foreach (var item in tagNameArr)
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    tagNames.Add(item);
                }
            }
            return tagNames;
        }
    }
}
