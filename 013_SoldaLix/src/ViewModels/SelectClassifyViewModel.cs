/*
 * Loads the category tree for one data type into a dialog, lets the user add sibling or child
 * categories, and closes the dialog with a true or false result. The constructor sets up the two
 * commands and starts an async load. The load indexes the fetched nodes by id, then links each
 * node to its parent, so nodes with a zero parent id become the top-level Items. Top-level nodes
 * get DeleteItemNode as their removal callback. After the dialog closes, GetSelectNode walks the
 * whole tree to find the user's choice.
 */
using SoldaLix.Enums;
using SoldaLix.Models;
using SoldaLix.Utils;
using SoldaLix.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace SoldaLix.ViewModels
{

    /// <summary>
    /// 选择分类的界面数据
    /// </summary>
    public class SelectClassifyViewModel : NotifyBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        private readonly DataType dataType;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dataType">数据类型</param>
        public SelectClassifyViewModel(DataType dataType)
        {
            this.dataType = dataType;
            Items = new ObservableCollection<TreeNode>();
            ConfirmChoices = new RelayCommand(Confirm, null);
            CancelChoices = new RelayCommand(Cancle, null);
            // GetClassifyList is async void, so the constructor returns before Items is filled;
            // calling GetSelectNode that early returns null.
            GetClassifyList();
        }

        /// <summary>
        /// 集合
        /// </summary>
        private ObservableCollection<TreeNode> items;

        /// <summary>
        /// 集合
        /// </summary>
        public ObservableCollection<TreeNode> Items
        {
            get { return items; }
            set { Set(nameof(Items), ref items, value); }
        }

        /// <summary>
        /// 确认选择的分类
        /// </summary>
        private RelayCommand comfirmChoices;

        /// <summary>
        /// 确认选择的分类
        /// </summary>
        public RelayCommand ConfirmChoices
        {
            get { return comfirmChoices; }
            private set { comfirmChoices = value; }
        }

        /// <summary>
        /// 选中分类的方法
        /// </summary>
        /// <param name="collectionData"></param>
        private void Confirm(object collectionData)
        {
            // The command parameter must be the dialog itself; for any other object the command
            // does nothing.
            if (collectionData is SelectClassifyView selectClassifyView)
            {
                selectClassifyView.DialogResult = true;
                selectClassifyView.Close();
            }
        }

        /// <summary>
        /// 取消选择分类
        /// </summary>
        private RelayCommand cancelChoices;

        /// <summary>
        /// 取消选择分类
        /// </summary>
        public RelayCommand CancelChoices
        {
            get { return cancelChoices; }
            private set { cancelChoices = value; }
        }

        /// <summary>
        /// 取消选中分类的方法
        /// </summary>
        /// <param name="collectionData"></param>
        private void Cancle(object collectionData)
        {
            // As in Confirm, setting DialogResult to false lets the code that opened the dialog
            // tell a cancel from a confirm.
            if (collectionData is SelectClassifyView selectClassifyView)
            {
                selectClassifyView.DialogResult = false;
                selectClassifyView.Close();
            }
        }

        /// <summary>
        /// 获取选中的节点
        /// </summary>
        /// <returns></returns>
        public TreeNode GetSelectNode()
        {
            // Depth-first search with an explicit stack, returning the first selected node popped.
            // Pushing reverses order: with roots A then B, B is popped and searched before A.
            Stack<TreeNode> stack = new Stack<TreeNode>();
            foreach (var item in Items)
            {
                stack.Push(item);
            }
            while (stack.Any())
            {
                TreeNode node = stack.Pop();
                if (node.Children.Any())
                {
                    foreach (var childrenItem in node.Children)
                    {
                        stack.Push(childrenItem);
                    }
                }
                if (node.IsSelected)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="node"></param>
        private void DeleteItemNode(TreeNode node)
        {
            // Removes the node only from the top-level collection, which is why the load assigns
            // this callback to root nodes alone.
            Items.Remove(node);
        }

        /// <summary>
        /// 添加当前层级的分类
        /// </summary>
        public void AddLevelClassifyByNode(TreeNode node)
        {
            TreeNode temp;
            // A null node and a top-level node (no Parent) both take the branch below and get a
            // new top-level sibling.
            var parentNode = node?.Parent;
            //如果当前节点为空或者没有父节点，添加到最顶层
            if (parentNode == null)
            {
                temp = new TreeNode(this.dataType, null, null, null);
                temp.DeleteRootNode = DeleteItemNode;
                Items.Add(temp);
                temp.IsRename = true;
                return;
            }
            // The new sibling takes the parent's Id as its parent id and keeps a reference to the
            // parent, matching how the load links nodes.
            temp = new TreeNode(this.dataType, null, null, parentNode.Id, parentNode);
            parentNode.Children.Add(temp);
            temp.IsRename = true;
        }

        /// <summary>
        /// 添加子级节点
        /// </summary>
        public void AddChildClassifyByNode(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            // IsDefaultNode is set on the first root after loading, so that node cannot receive
            // children.
            if (node.IsDefaultNode)
            {
                MainMessageBox.ShowDialog(node.Name + "已经是最顶级的元素，请新建文件夹", "提示");
                return;
            }
            //添加一个孩子
            var child = new TreeNode(this.dataType, null, null, node.Id, node);
            child.IsRename = true;
            node.Children.Add(child);
            // The parent is expanded so the new child appears in the tree.
            node.IsExpanded = true;
        }

        /// <summary>
        /// 获取分类的信息
        /// </summary>
        private async void GetClassifyList()
        {
            Items.Clear();
            var data = await LiuYunKuUtil.GetClassifyList(dataType);
            if (!data.Any())
            {
                return;
            }
            // Nodes are keyed by Id converted to int; if two nodes share an id, the later one
            // replaces the earlier.
            Dictionary<int, TreeNode> dic = new Dictionary<int, TreeNode>();
            foreach (var item in data)
            {
                dic[Convert.ToInt32(item.Id)] = item;
            }

            //遍历，建立起每一个节点之间的父子关系
            foreach (var pair in dic)
            {
                var item = pair.Value;
                // A parent id of 0 marks a root node.
                if (item.ParentId == 0)//root节点，直接添加到集合
                {
                    //点击删除后对顶层的节点进行删除
                    item.DeleteRootNode = DeleteItemNode;
                    Items.Add(item);
                    continue;
                }
                int parentId = Convert.ToInt32(item.ParentId);
                // A node whose parent id is not in the fetched list is left out of the tree
                // entirely.
                if (!dic.ContainsKey(parentId))
                {
                    continue;
                }
                item.Parent = dic[parentId];
                dic[parentId].Children.Add(item);
            }

            //默认选中第一个节点
            if (Items.Any())
            {
                // The first root becomes the default selection, so GetSelectNode returns it unless
                // the user selects another node.
                var first = Items.First();
                first.IsDefaultNode = true;
                first.IsSelected = true;
            }
        }
    }
}
