/*
 * Moves the selected inspiration classify node under a node picked in a modal dialog, and sets up
 * the view on its first load. MoveClassify stops early for no selection, a default node or missing
 * add permission. It then sizes the dialog, places it beside an open SelectMyAddClassifyViewModel
 * window or uses the main window, and resolves the chosen node to a tree node for
 * ExecuteNodeDropped. LoadView runs the base load handling each time, but menu refresh, data check
 * and key wiring happen only on first load.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models.Inspiration;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LocalManagement.ViewModels.V2.Inspiration.InsClassifyContent
{
	public partial class InsClassifyViewModel : ScreenEx
	{
		public async void MoveClassify()
		{
			InspirationNode selectNode = RequireSelectedNode();
			if (selectNode == null)
			{
				return;
			}
			if (selectNode.IsDefaultNode)
			{
				ShowMessage(selectNode.Name + ResourceHost.StringTable.GetString(64140));
				return;
			}
			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
			{
				return;
			}

			Tuple<Window, SelectMyAddClassifyViewModel> windowDataContext = WindowUtil.GetWindowDataContext<SelectMyAddClassifyViewModel>();
			if (windowDataContext == null)
			{
				ShowMessage(ResourceHost.StringTable.GetString(64154));
			}

			Dictionary<string, object> dictionary = new Dictionary<string, object>
			{
				{
					"Width",
					540
				},
				{
					"Height",
					460
				},
				{
					"ResizeMode",
					ResizeMode.NoResize
				},
				{
					"Title",
					ResourceHost.StringTable.GetString(62298)
				}
			};
			if (windowDataContext != null && windowDataContext.Item1 != null)
			{
				dictionary[ResourceHost.StringTable.GetString(63492)] = null;
				dictionary["WindowStartupLocation"] = WindowStartupLocation.Manual;
				// The dialog's Height (460) is used as the horizontal offset: with the other
				// window at Left 100, this gives 100 + 460 - 1 = 559.
				dictionary["Left"] = windowDataContext.Item1.Left + Convert.ToInt32(dictionary["Height"]) - 1.0;
				dictionary[ResourceHost.StringTable.GetString(63564)] = windowDataContext.Item1.Top;
			}
			else
			{
				dictionary[ResourceHost.StringTable.GetString(63492)] = WindowUtil.GetMainWindow();
			}

			SelectInsClassifyViewModel cilSrc = new SelectInsClassifyViewModel();
			bool? result = await IoC.Get<IWindowManager>().ShowDialogAsync(cilSrc, null, dictionary);
			// The main window is reactivated whatever the dialog returned.
			Window mainWindow = WindowUtil.GetMainWindow();
			if (mainWindow != null)
			{
				mainWindow.Activate();
			}
			// Both false and null results end here without moving anything.
			if (result != true)
			{
				return;
			}

			InspirationNode upNode = cilSrc.GetSelectInspirationClassify();
			InspirationNode targetNode = null;
			// A null pick leaves targetNode null, the same as a non-positive Id.
			if (upNode != null)
			{
				if (upNode.IsDefaultNode)
				{
					ShowMessage(ResourceHost.StringTable.GetString(63158) + upNode.Name + ResourceHost.StringTable.GetString(27620));
					return;
				}
				// Only positive Ids are looked up. Otherwise targetNode stays null, and that null
				// is passed to ExecuteNodeDropped as the target.
				if (upNode.Id > 0)
				{
					targetNode = await GetTreeNodeById(Convert.ToInt32(upNode.Id));
					if (targetNode == null)
					{
						ShowMessage(ResourceHost.StringTable.GetString(64174));
						return;
					}
				}
			}

			// A node with ParentId 0 and no target is already at that level, so nothing is moved.
			if (selectNode.ParentId == 0 && targetNode == null)
			{
				return;
			}
			ExecuteNodeDropped(selectNode, targetNode);
		}

		public async void LoadView(bool isFirstLoadView, object view)
		{
			base.OnViewLoadedEx(isFirstLoadView, view);
			if (isFirstLoadView)
			{
				RefreshOperateMenu();
				await CheckUpLoadViewDataAsync();
				((UserControl)view).KeyDown += new KeyEventHandler(new NewShortcutKeyUtil().Classify_KeyDown);
			}
		}
	}
}
