/*
 * Moves a dragged tree node under a drop target once an async service call reports success: a
 * clone is added to the target's children and the original is detached from its parent or from the
 * root Items list. A separate helper finds a node by Id with a stack-based depth-first search.
 */
#pragma warning disable  1591, 0169, 0649

#define IsFull

using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.V4;
using LocalManagement.ViewModels;
using LocalManagement.Views.Services;
using MColor = System.Drawing.Color;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Image = System.Drawing.Image;
using Brushes = System.Windows.Media.Brushes;
using Microsoft.Win32;

namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
    /// <summary>
    /// 我的添加分类页面VM
    /// </summary>
    public partial class MyAddClassifyViewModel : ScreenEx
    {
        private async void ExcuteNodeDropCommandAsync(TreeNode dragNode, TreeNode dropNode)
        {
            // The clone, not dragNode itself, is added because dragNode is still attached at its
            // old position until it is removed below.
            var clone = dragNode.Clone();

            var b = await new MyAddClassifyForNodeAttributeService().ExcuteNodeDrop(dragNode, dropNode);
            if (b)
            {
                dropNode.Children.Add(clone);

                // Removal happens only after the clone is added. A false result leaves the tree
                // unchanged.
                this.ExecuteRemoveNode(dragNode);
            }
        }
        private void ExecuteRemoveNode(TreeNode treeNode)
        {
            // A node with no Parent is a root held directly in Items.
            if (treeNode.Parent != null)
            {
                treeNode.Parent.Children.Remove(treeNode);
            }
            else
            {
                this.Items.Remove(treeNode);
            }
        }

        private TreeNode GetNodeById(int id)
        {
            Stack<TreeNode> stack = new Stack<TreeNode>();
            // The search walks down from every root. It returns the first popped node whose Id
            // matches, or null when no node matches.
            CoreUtil.ForEachEx(this.Items, t => stack.Push(t));

            while (stack.Any())
            {
                var t = stack.Pop();
                if (t.Id == id)
                {
                    return t;
                }

                if (t.Children.Any())
                {
                    CoreUtil.ForEachEx(t.Children, t => stack.Push(t));
                }
            }
            return null;
        }
    }
}
