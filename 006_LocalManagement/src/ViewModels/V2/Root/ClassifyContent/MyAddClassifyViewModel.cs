/*
 * Holds a classification tree for a view: ClassifyTreeBuilder builds it on a background task, and
 * the result becomes Items. Selection, total refreshes and "show self" behaviour go through
 * callbacks the owner assigns. The node whose IsDefaultNode is true serves as the "all" node, and
 * setting ResTotal writes that node's count. RecalculateResCounts rolls subtree ResCount values up
 * into top-level nodes. SetFilterParams turns the current selection into a LocalClassId filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils.DragDropUtils.Enums;

using static LocalManagement.ViewModels.MyAdd.LocalClassifyViewModel;
namespace LocalManagement.ViewModels.V2.Root.ClassifyContent
{
public partial class MyAddClassifyViewModel : ScreenEx
{
	private readonly DataType classifyDataType;

	/// <summary>
	/// Set only in the constructor, so GetIsBusy returns the same value for this instance's whole
	/// life.
	/// </summary>
	private readonly bool isBusy;

	private static readonly object SearchToken;

	private Action refreshTotalCallback;

	private Action<TreeNode> selectNodeCallback;

	private Action<TreeNode> showSelfCallback;

	private System.Collections.ObjectModel.ObservableCollection<TreeNode> items;

	private int resTotal;

	private InsertionPosition targetInsertPosition;

	private object dropTarget;

	private DataType DataType => classifyDataType;

	public MyAddClassifyViewModel(DataType dataType, bool isBusy)
	{
		classifyDataType = dataType;
		this.isBusy = isBusy;
		// Starts empty rather than null, so CheckUpLoadViewDataAsync and the lookups can run
		// before the first load.
		Items = new System.Collections.ObjectModel.ObservableCollection<TreeNode>();
	}

	private bool GetIsBusy()
	{
		return isBusy;
	}

	public Action RefreshResTotal
	{
		get
		{
			return refreshTotalCallback;
		}
		set
		{
			refreshTotalCallback = value;
		}
	}

	public Action<TreeNode> SelNodeAction
	{
		get
		{
			return selectNodeCallback;
		}
		set
		{
			selectNodeCallback = value;
		}
	}

	public Action<TreeNode> ShowSelfThingsAction
	{
		get
		{
			return showSelfCallback;
		}
		set
		{
			showSelfCallback = value;
		}
	}

	public System.Collections.ObjectModel.ObservableCollection<TreeNode> Items
	{
		get
		{
			return items;
		}
		set
		{
			Set(ref items, value, GetResourceString(22912));
		}
	}

	public int ResTotal
	{
		get
		{
			return resTotal;
		}
		set
		{
			Set(ref resTotal, value, GetResourceString(24004));
			// The "all" node receives the new total; before a load, or when no node is flagged,
			// only the property changes. The ?? stores the delegate in a static field so it is
			// created once.
			TreeNode treeNode = System.Linq.Enumerable.FirstOrDefault(Items, DelegateCache.IsAllNodeFilter ?? (DelegateCache.IsAllNodeFilter = DelegateCache.SharedInstance.MatchesAllNode));
			if (treeNode != null)
			{
				SetCount(treeNode, resTotal);
			}
		}
	}

	public InsertionPosition TargetInsertPosition
	{
		get
		{
			return targetInsertPosition;
		}
		set
		{
			Set(ref targetInsertPosition, value, GetResourceString(33346));
		}
	}

	public object DropTarget
	{
		get
		{
			return dropTarget;
		}
		set
		{
			Set(ref dropTarget, value, GetResourceString(33390));
		}
	}

	/// <summary>
	/// Each read builds a new command that runs DropClick, with IsCanOperate as its can-execute
	/// check.
	/// </summary>
	public ICommand CompleteDropCommand => new RelayCommand(DropClick, IsCanOperate);

	protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
	{
		OnViewLoaded(isFirstLoadView, view);
	}

	/// <summary>
	/// expandedIds reach the builder as ExpandedClassIds. Items is replaced as a whole, so bindings
	/// see a single change, and RefreshResTotal runs only once the new tree is in place.
	/// </summary>
	public async Task LoadViewDataAsync(params int[] expandedIds)
	{
		List<TreeNode> list = await GetLocalClassifyListAsync(expandedIds);
		Items = new System.Collections.ObjectModel.ObservableCollection<TreeNode>(list);
		RefreshResTotal?.Invoke();
	}

	public async Task CheckUpLoadViewDataAsync()
	{
		// A tree that is already loaded is kept, so this call loads at most once until Items is
		// emptied.
		if (!System.Linq.Enumerable.Any(Items))
		{
			await LoadViewDataAsync();
		}
	}

	private Task<List<TreeNode>> GetLocalClassifyListAsync(int[] expandedIds)
	{
		return Task.Run(() => new ClassifyTreeBuilder { Owner = this, ExpandedClassIds = expandedIds }.BuildClassifyTree());
	}

	/// <summary>
	/// Top-level nodes after the first get count set to the ResCount sum of their whole subtree.
	/// For example, ResCount 2 with children of 3 and 4 gives 9. Deeper nodes are not updated here.
	/// </summary>
	private void RecalculateResCounts()
	{
		Stack<TreeNode> stack = new Stack<TreeNode>();
		CoreUtil.ForEachEx(System.Linq.Enumerable.Skip(Items, 1), child => stack.Push(child));
		while (System.Linq.Enumerable.Any(stack))
		{
			TreeNode node = stack.Pop();
			SetCount(node, SumResCount(node));
			// The self count is cleared when no ShowSelfThingsAction is assigned, or when the node
			// has no children.
			if (ShowSelfThingsAction == null || !System.Linq.Enumerable.Any(node.Children))
			{
				SetSelfCount(node, 0);
			}
		}
	}

	/// <summary>
	/// Walks iteratively rather than recursively, and the starting node's own ResCount is included.
	/// </summary>
	private int SumResCount(TreeNode e)
	{
		int result = 0;
		Stack<TreeNode> stack = new Stack<TreeNode>();
		stack.Push(e);
		while (System.Linq.Enumerable.Any(stack))
		{
			TreeNode node = stack.Pop();
			if (System.Linq.Enumerable.Any(node.Children))
			{
				CoreUtil.ForEachEx(node.Children, child => stack.Push(child));
			}
			result += node.ResCount;
		}
		return result;
	}

	/// <summary>
	/// Walks depth-first through an explicit stack, so the last top-level node is searched first.
	/// Returns the first selected node it meets, or null.
	/// </summary>
	public TreeNode GetSelectNode()
	{
		Stack<TreeNode> stack = new Stack<TreeNode>();
		CoreUtil.ForEachEx(Items, child => stack.Push(child));
		while (System.Linq.Enumerable.Any(stack))
		{
			TreeNode treeNode = stack.Pop();
			if (System.Linq.Enumerable.Any(treeNode.Children))
			{
				CoreUtil.ForEachEx(treeNode.Children, child => stack.Push(child));
			}
			if (treeNode.IsSelected)
			{
				return treeNode;
			}
		}
		return null;
	}

	public TreeNode GetDefaultSelectNode()
	{
		// Falls back to the first item when no node is flagged, and returns null when Items is
		// empty.
		TreeNode treeNode = System.Linq.Enumerable.FirstOrDefault(Items, DelegateCache.DefaultNodeFilter ?? (DelegateCache.DefaultNodeFilter = DelegateCache.SharedInstance.MatchesAllNodeFilter));
		if (treeNode != null)
		{
			return treeNode;
		}
		return System.Linq.Enumerable.FirstOrDefault(Items);
	}

	public async void ResetDefaultSelectNode()
	{
		TreeNode? defaultSelectNode = GetDefaultSelectNode();
		if (defaultSelectNode != null)
		{
			// The caller regains control at this await, and the selection callback fires about 50
			// ms later. An empty tree does nothing.
			await Task.Delay(50);
			SelNodeAction?.Invoke(defaultSelectNode);
		}
	}

	public async Task<TreeNode?> GetTreeNodeByNode(TreeNode? oldNode)
	{
		if (oldNode == null)
		{
			return null;
		}
		// A null input yields null, and the old node is returned when the id lookup finds nothing.
		return (await GetTreeNodeById(oldNode.GetId())) ?? oldNode;
	}

	/// <summary>
	/// Each read looks up the text again, using the property name as the key.
	/// </summary>
	private static string NoSelectNodeMsg => LanguageManager.GetValue(nameof(NoSelectNodeMsg));

	private static string NoCanDelete => LanguageManager.GetValue(nameof(NoCanDelete));

	private static string MsgTitle1 => LanguageManager.GetValue(nameof(MsgTitle1));

	private static bool ReadIsAllNode(TreeNode node)
	{
		return node.IsDefaultNode;
	}

	/// <summary>
	/// Cached node filters: both pick the "all" node.
	/// </summary>
	private sealed class DelegateCache
	{
		public static readonly DelegateCache SharedInstance = new DelegateCache();

		public static Func<TreeNode, bool> IsAllNodeFilter;

		public static Func<TreeNode, bool> DefaultNodeFilter;

		internal bool MatchesAllNode(TreeNode node)
		{
			return ReadIsAllNode(node);
		}

		internal bool MatchesAllNodeFilter(TreeNode node)
		{
			return ReadIsAllNode(node);
		}
	}

	public void SetFilterParams(ListParamInfo paramInfo)
	{
		TreeNode selectNode = GetSelectNode();
		// With nothing selected, or with the "all" node selected, LocalClassId is left as it was.
		if (selectNode != null && !ReadIsAllNode(selectNode))
		{
			paramInfo.LocalClassId = selectNode.Id;
		}
	}
}
}
