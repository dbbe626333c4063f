/*
 * Shows a dialog that lists batch items of one data type, marks those already added according to a
 * database lookup, and lets the user select, filter, add, remove or delete the source files of
 * items. Show builds the view model and opens it as a modal window. On the first view load,
 * LoadSuccessPaths flags already added items and wires each item's SuccessAction, then the items
 * are copied into Items and AddedCount is computed. SelectedCount changes only in
 * ItemsOnSelectionChanged and OpenRightMenu. Adding first goes through SkipRepeatResViewModel and
 * reaches BatchAddSureViewModel only when that returns true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.Views.MyAdd.Batch;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
	public class BatchSelectViewModel : ScreenEx
	{
		#region 公共属性与字段

		public BatchSelectViewModel(DataType dataType, IEnumerable<BatchModel> data)
		{
			// The format string is filled with the description of the data type enum value.
			DisplayName = string.Format(S.BatchSelect.DisplayName, dataType.GetEnumDescription());
			_data_type = dataType;
			_data = data;
			// Items stays empty until the first view load fills it from _data.
			Items = new();
		}

		private readonly DataType _data_type;
		private DataType DataType => _data_type;

		private readonly IEnumerable<BatchModel> _data;

		/// <summary>
		/// Assigned on the first load; OpenRightMenu looks up its context menus through it.
		/// </summary>
		private BatchSelectView _view;

		private ObservableCollection<BatchModel> _items;
		public ObservableCollection<BatchModel> Items
		{
			get => _items;
			set => this.Set(ref _items, value);
		}

		private bool _IsAllCheck;
		public bool IsAllCheck
		{
			get => _IsAllCheck;
			set
			{
				// Every item is changed, including items hidden by the search filter;
				// SelectedCount is not recounted here.
				Items.ForEachEx(t => t.IsSelected = value);

				this.Set(ref _IsAllCheck, value);
			}
		}

		private int _SelectedCount;
		public int SelectedCount
		{
			get => _SelectedCount;
			set => this.Set(ref _SelectedCount, value);
		}

		private int _AddedCount;
		public int AddedCount
		{
			get => _AddedCount;
			set => this.Set(ref _AddedCount, value);
		}

		private string _SearchStr;
		public string SearchStr
		{
			get => _SearchStr;
			set
			{
				this.Set(ref _SearchStr, value);

				// The filter is applied again on every change of the search text.
				SelectChange(value);
			}
		}
		#endregion


		#region 重写

		protected override async void OnViewLoadedEx(bool isFirstLoadView, object view)
		{
			base.OnViewLoadedEx(isFirstLoadView, view);

			// Later loads reuse the existing items, so the database lookup and filling run once.
			if (!isFirstLoadView)
				return;

			_view = view as BatchSelectView;

			// The lookup runs on a worker task, and Items is filled only after it ends, so items
			// are already flagged when they are shown.
			await Task.Run(LoadSuccessPaths);

			Items.Clear();
			Items.AddRange(_data);

			UpdateSuccessCount();
		}

		#endregion


		#region 方法

		public void UpdateSuccessCount()
		{
			AddedCount = Items.Count(t => t.IsSuccessAdded);
		}

		/// <summary>
		/// 确认添加
		/// </summary>
		public void DetermineAddRes()
		{
			// Relies on SelectedCount, which is only current after ItemsOnSelectionChanged or
			// OpenRightMenu has run.
			if (SelectedCount == 0)
			{
				ShowMessage(S.BatchSelect.NoSelectedMsg);
				return;
			}

			AddSelectedItems();
		}

		/// <summary>
		/// 取消添加
		/// </summary>
		public void CancelAddRes()
		{
			this.TryClose(null);
		}

		/// <summary>
		/// 选择情况改变
		/// </summary>
		public void ItemsOnSelectionChanged()
		{
			SelectedCount = Items.Count(t => t.IsSelected);
		}

		/// <summary>
		/// 移除项
		/// </summary>
		/// <param name="item">item</param>
		public void RemoveItem(BatchModel item)
		{
			Items.Remove(item);
		}

		/// <summary>
		/// 添加项
		/// </summary>
		/// <param name="item">项</param>
		public async void AddItem(BatchModel item)
		{
			var items = new List<BatchModel> { item };

			// When the duplicate check dialog returns false, nothing is added.
			if (!await SkipRepeatResViewModel.Show(items))
				return;

			await BatchAddSureViewModel.Show(DataType, items);
		}

		/// <summary>
		/// 打开右键菜单
		/// </summary>
		/// <param name="item">项</param>
		public void OpenRightMenu(BatchModel item)
		{
			ContextMenu menu = null;

			// Right-clicking adds this item to the selection without clearing others, so two
			// earlier selections plus this one give a count of 3 and pick ContextMenu3.
			item.IsSelected = true;

			SelectedCount = Items.Count(t => t.IsSelected);

			if (SelectedCount > 1)
				menu = (_view.FindResource("Batch.AddSelect.ContextMenu3") as ContextMenu);
			else if (SelectedCount == 1)
				menu = (_view.FindResource("Batch.AddSelect.ContextMenu1") as ContextMenu);

			if (menu == null)
				return;

			// The menu's Tag carries this view model for the menu's items.
			menu.Tag = this;
			menu.IsOpen = true;
		}

		/// <summary>
		/// 添加选择项
		/// </summary>
		public async void AddSelectedItems()
		{
			var items = Items.Where(t => t.IsSelected).ToList();

			if (!await SkipRepeatResViewModel.Show(items))
				return;

			await BatchAddSureViewModel.Show(DataType, items);
		}

		/// <summary>
		/// 移除选择项
		/// </summary>
		public void RemoveSelectedItems()
		{
			// The ToList snapshot keeps removals from changing the sequence being walked.
			Items.Where(t => t.IsSelected).ToList().ForEachEx(t => Items.Remove(t));
		}

		public async static Task Show(DataType dataType, IEnumerable<BatchModel> data)
		{
			var view_model = new BatchSelectViewModel(dataType, data);

			// The dialog result is not used; the task completes when the window closes.
			var res = await IoC.Get<IWindowManager>().ShowDialogAsync(view_model, null,
				new Dictionary<string, object>()
				{
					{ "Height", 610 },
					{ "Width", 862 },
					{ "ResizeMode", ResizeMode.CanMinimize },
					{ "Background", System.Windows.Media.Brushes.Transparent },
					{ "ShowInTaskbar", true },
					{ "SizeToContent", SizeToContent.Manual }
				});
		}

		/// <summary>
		/// 加载已添加的路径
		/// </summary>
		private async Task LoadSuccessPaths()
		{
			var db_util = new BatchAddDbUtil();
			await db_util.VerifyDataBase();

			// With no signed-in user, the lookup uses id 0.
			var success_add_paths = await db_util.GetPathList(GlobalCache.UserId.ToInt32(), (int)DataType);
			// When several stored records share a path, the last one wins.
			var success_add_paths_dic = new Dictionary<string, LocalBatchAddPath>();
			foreach (var success_add_path in success_add_paths)
				success_add_paths_dic[success_add_path.Path] = success_add_path;

			using var enu = _data.GetEnumerator();
			while (enu.MoveNext())
			{
				var item = enu.Current;

				// A LocalBatchAddPath is built from the item's path list, and its Path is matched
				// against the stored keys.
				var p = new LocalBatchAddPath(item.Paths);
				if (success_add_paths_dic.ContainsKey(p.Path))
				{
					var d = success_add_paths_dic[p.Path];

					item.IsSuccessAdded = true;

					// An IsRelated value of 1 picks SuccessAdded; any other value picks
					// SuccessAddedEx.
					item.SuccessAddedMsg = d.IsRelated == 1 ? S.AddSureEx.SuccessAdded : S.AddSureEx.SuccessAddedEx;
				}

				// Lets an item that is added later refresh AddedCount.
				item.SuccessAction = () =>
				{
					UpdateSuccessCount();
				};
			}
		}

		/// <summary>
		/// 删除原始路径
		/// </summary>
		public void DeleteSourcePaths()
		{
			// Cancel or closing the box leaves everything untouched.
			if (ShowMessage(string.Format(S.BatchSelect.DeleteSureMsg, SelectedCount), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				return;

			using var enu = Items.Where(t => t.IsSelected).ToList().GetEnumerator();
			while (enu.MoveNext())
			{
				var el = enu.Current;

				using var enu_paths = el.Paths.GetEnumerator();
				while (enu_paths.MoveNext())
				{
					var path = enu_paths.Current;

					// Directories are deleted with their contents, files singly; paths that exist
					// as neither are skipped.
					if (Directory.Exists(path))
						DirectoryUtils.DeleteDirectory(path, true);
					else if (File.Exists(path))
						CoreUtil.DeleteFile(path, false, true);
				}

				// The item's images are deleted too before it is removed from the list.
				el.Images.ForEachEx(e => CoreUtil.DeleteFile(e, false, true));
				Items.Remove(el);
			}
		}

		/// <summary>
		/// 打开原始路径
		/// </summary>
		public void OpenSourcePath()
		{
			// Only the first path of the first selected item is revealed.
			var data = Items.FirstOrDefault(t => t.IsSelected);
			if (data == null || !data.Paths.Any())
				return;

			// The /select switch opens the containing folder with the entry highlighted; the
			// quotes keep paths with spaces intact.
			System.Diagnostics.Process.Start("explorer", "/select,\"" + data.Paths.First() + "\"");
		}

		private void SelectChange(string str)
		{
			// Empty or whitespace text shows every item again.
			if (string.IsNullOrWhiteSpace(str))
			{
				Items.ForEachEx(t => t.IsShow = true);
				return;
			}

			// string.Contains here is an ordinal, case-sensitive match.
			Items.ForEachEx(t => t.IsShow = t.Name.Contains(str));
		}

		#endregion
	}
}
