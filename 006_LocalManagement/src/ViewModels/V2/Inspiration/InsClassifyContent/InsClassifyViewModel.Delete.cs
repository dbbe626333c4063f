/*
 * Deletes the selected classification node and finds a node by id. DeleteItemAsync checks the
 * selection, the default flag, the delete permission and Count in turn, then calls the inspiration
 * API. On success it removes the node from its parent's Children, or from Items if it has no
 * parent. LoadNodeAsync searches Items, reloads the view data once on a miss, then falls back to
 * the default node.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
    public partial class InsClassifyViewModel : ScreenEx
    {
        /// <summary>
        /// Returns without action when nothing is selected, the node is a default one, or the
        /// permission check fails.
        /// </summary>
        private async void DeleteItemAsync()
        {
            var node = RequireSelectedNode();
            if (node == null) return;

            if (node.IsDefaultNode)
            {
                ShowSnackMsg($"{node.Name}'是默认分类,不能删除");
                return;
            }

            if (LocalManagement.Utils.PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))
            {
                if (node.Count == 0)
                {
                    node.Children.Any();
                }

                // Only a node whose Count is zero reaches the server call; a positive Count stops
                // here with a message.
                if (node.Count > 0)
                {
                    ShowSnackMsg($"分类 '{node.Name}' 下还有子分类,不能删除");
                    return;
                }

                var r = await MyAddApi.GetInspirationApi().DeleteClassifyAsync(node.GetId());
                if (r.IsOk)
                {
                    if (node.IsSelected)
                    {
                        node.IsSelected = false;
                    }

                    var parent = node.Parent;

                    // A node without a Parent is top-level and lives directly in Items.
                    if (parent != null)
                    {
                        parent.Children.Remove(node);
                    }
                    else
                    {
                        this.Items.Remove(node);
                    }
                }
                else
                {
                    ShowSnackMsg($"删除分类失败,原因:{r.msg}");
                }
            }
        }

        public async Task<InspirationNode> LoadNodeAsync(int id)
        {
            // Only top-level Items are searched, so an id that exists only on a nested node is not
            // found.
            Func<InspirationNode> findNode = () => Items.FirstOrDefault(a => a.Id == id);
            InspirationNode item = findNode();
            if (item == null)
            {
                await LoadViewDataAsync();
                item = findNode();
            }
            // If the reload still yields no match, the default node is returned; the result is
            // null only when Items has no default node either.
            if (item == null)
            {
                item = Items.FirstOrDefault(a => a.IsDefaultNode);
            }
            return item;
        }
    }
}
