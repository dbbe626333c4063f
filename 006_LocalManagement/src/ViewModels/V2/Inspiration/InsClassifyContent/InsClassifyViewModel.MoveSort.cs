/*
 * Reorders inspiration classify nodes among their siblings and reloads the tree while keeping its
 * expanded state. RecursionLoadAppendNodeExpanded walks every node with a stack, collects the ids
 * of expanded nodes plus an optional drop target, and passes them to LoadViewDataAsync. MoveSort
 * validates the selected node, asks the server to move it next to a neighbour, and swaps the two
 * nodes locally only once the server accepts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;

using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
	/// <summary>
	/// 灵感的分类列表
	/// </summary>
	public partial class InsClassifyViewModel : ScreenEx
	{
		/// <summary>
		/// 递归的查询所有的数据
		/// </summary>
		private async void RecursionLoadAppendNodeExpanded(InspirationNode dropNode=null)
		{
			//所有展开的目录
			Stack<InspirationNode> stateNodes = new Stack<InspirationNode>();
			//目录的ids
			var expandeds = new List<int>();

			//1.将所有的目录加入堆栈中
			CoreUtil.ForEachEx(Items, node =>
			{
				stateNodes.Push(node);
			});

			//2.遍历树结构
			while (stateNodes.Any())
			{
				var node = stateNodes.Pop();
				//将子元素塞入栈里
				if (node.Children.Any())
				{ 
					CoreUtil.ForEachEx(node.Children, child =>
					{
						stateNodes.Push(child);
					});
				}
				
				if(node.IsExpanded)
				{ 
					//加入展开目录中
					expandeds.Add(node.GetId());
				}
			}

			// The drop node is added even if it was already expanded, so its id can appear twice
			// in the array.
			if (dropNode != null)
			{ 
				//加入拖拽的目录
				expandeds.Add(dropNode.GetId());
			}

			//加载数据
			await LoadViewDataAsync(expandeds.ToArray());
		}

		/// <summary>
		/// 移动排序
		/// </summary>
		/// <param name="isUp">是否往上移动</param>
		public async void MoveSort(bool isUp)
		{
			var node = RequireSelectedNode();
			if (node == null)
			{ 
				return;
			}

			if (node.IsDefaultNode)
			{
				//默认分类不能移动
				ShowMessage(node.Name + "，默认分类不能移动");
				return;
			}

			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Edit, true))
			{ 
				//没有权限
				return;
			}

			//自己的位置
			int selfIndex;
			//父目录的内容
			ObservableCollection<InspirationNode> items;
			if (node.Parent != null)
			{
				items = node.Parent.Children;
				selfIndex = items.IndexOf(node);

				if (selfIndex == 0 && isUp)
				{
					//第一个项目也不能往上移动
					ShowMessage(node.Name + "已经移到顶部，不能再往上移动了");
					return;
				}
			}
			else
			{
				//一级目录
				items = Items;
				selfIndex = items.IndexOf(node);

				// At top level the item at index 1 is treated as the top, so moving up is refused
				// there instead of swapping with index 0.
				if (selfIndex == 1 && isUp)
				{
					//一级目录中，第二个项目也不能往上移动
					ShowMessage(node.Name + "已经移到顶部，不能再往上移动了");
					return;
				}
			}

			if (selfIndex == items.Count - 1 && !isUp)
			{
				//最后一个项目也不能往下移动
				ShowMessage(node.Name + "已经移到底部，不能再往下移动了");
				return;
			}

			//预插入的位置
			int targetIndex;
			if (isUp)
			{
				targetIndex = selfIndex - 1;
			}
			else
			{
				targetIndex = selfIndex + 1;
			}

			//目标的数据
			var target = items[targetIndex];

			//排序的方式
			string r1;
			// The mode tells the server where to place the node relative to the target: with
			// siblings [A,B,C], moving B up sends target A with "sort", moving down sends target C
			// with "next".
			if (isUp)
			{
				r1 = "sort";
			}
			else
			{
				r1 = "next";
			}

			//更新排序
			var res = await MyAddApi.GetInspirationApi().MoveClassifyAsync(node.GetId(), target.ParentId.GetNotNull(), target.Id, r1);
			// The local swap runs only after a successful response, so on failure the displayed
			// order stays as it was.
			if (!res.IsOk)
			{
				//失败，提示
				ShowMessage(res.msg ?? "移动失败");
				return;
			}

			//原来的数据
			var oldData = items[selfIndex];
			//放入新的数据
			items[selfIndex] = items[targetIndex];
			//原来的数据放到后面
			items[targetIndex] = oldData;
		}
	}
}
