/*
 * Switches the image list to a favorites classification, opens the right-click menu that fits the
 * current list type, and toggles advertisement display. It also provides static helpers that take
 * an object, cast it to one concrete view-model or model type, and read, set or call a single
 * member. The right-menu path uses these helpers to climb from the content view model to its root,
 * then step into the classify content and down to the favorites classify view model to reach the
 * selected node. Passing an argument of the wrong type to any object-taking helper makes its cast
 * throw InvalidCastException.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using LocalManagement.ViewModels.V2.Root.RightMenu;
using System.Collections.ObjectModel;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent
{
	public partial class ImageViewModel : OnlineResFunction
	{
		public void ShowCollectClassifyResList(FavoritesNode classifyNode)
		{
			// The behavior is recorded first, so it is logged even if a later step throws.
			GlobalCache.RecordUserBehavior(BehaviorUid.Classify1);
			// Filters are reset before the parameters are built. A null classifyNode therefore
			// fails only after the reset, at the Id read.
			this.ResetFilters(false);
			ListParamInfo listParamInfo = new ListParamInfo(ListType.MyCollect, this.DataType);
			// CollectClassId limits the MyCollect list to the chosen favorites node, for example
			// node Id 7 loads only class 7.
			listParamInfo.CollectClassId = classifyNode.Id;
			this.LoadListAsync(listParamInfo);
		}

		public void OpenRightMenu()
		{
			GlobalCache.RecordUserBehavior(BehaviorUid.List13);
			// Collect lists get the favorites menu for the selected classification node. Every
			// other list type gets the general resource menu.
			if (this.GetListType() == ListType.MyCollect)
			{
				// Each hop in this chain must be of the type its helper casts to. A selected node
				// that is not a FavoritesNode throws here, while null passes through to Show.
				FavoritesNode selectNode = (FavoritesNode)ImageViewModel.GetSelectNode(ImageViewModel.GetMyCollectClassifyViewModel(ImageViewModel.GetClassifyContent(ImageViewModel.GetRoot(this.GetContentViewModel()))));
				CollectRightMenuViewModel collectRightMenuViewModel = this.CollectRightMenuViewModel;
				// With no collect menu, the method returns silently after the behavior has already
				// been recorded.
				if (collectRightMenuViewModel == null)
				{
					return;
				}
				collectRightMenuViewModel.Show(selectNode);
				return;
			}
			RightMenuViewModel rightMenuViewModel = this.RightMenuViewModel;
			if (rightMenuViewModel == null)
			{
				return;
			}
			// LoadResources builds the menu for the selected items and shows the single or the
			// multiple menu itself.
			rightMenuViewModel.LoadResources();
		}

		public void ShowAdvertisement(bool value)
		{
			ImageViewModel.SetIsShowAdvertisement(this.GetContentViewModel(), value);
		}

		public void AddTask()
		{
		}

		internal static DataType GetDataType(object e)
		{
			return ((ImageListContentViewModel)e).DataType;
		}

		internal static object GetRoot(object e)
		{
			return ((ImageListContentViewModel)e).Root;
		}

		internal static ListType GetListType(object e)
		{
			// The list type is read from the classify content view model, not from this view
			// model.
			return ((ClassifyContentViewModel)e).GetListType();
		}

		internal static object GetResApiInfo(object e)
		{
			return ((ThingInfo)e).ResApiInfo;
		}

		internal static bool GetIsOnline(object e)
		{
			return ((ThingInfo)e).IsOnline;
		}

		internal static int GetLlId(object e)
		{
			return ((ResApiInfo)e).ll_id;
		}

		internal static void SetIsHaveSourceFile(object e, bool value)
		{
			((ThingInfo)e).IsHaveSourceFile = value;
		}

		internal static void SetIsShowCloudIcon(object e, bool value)
		{
			((ThingInfo)e).IsShowCloudIcon = value;
		}

		internal static object GetLocalResId(object e)
		{
			return ((ResApiInfo)e).local_res_id;
		}

		internal static bool GetIsRelated(object e)
		{
			return ((ThingInfo)e).IsRelated;
		}

		internal static void SetIsRelated(object e, bool value)
		{
			((ThingInfo)e).IsRelated = value;
		}

		internal static object GetResPath(object e)
		{
			return ((ThingInfo)e).ResPath;
		}

		/// <summary>
		/// The value must be a string or null, or the cast throws.
		/// </summary>
		internal static void SetResPath(object e, object i)
		{
			((ThingInfo)e).ResPath = (string)i;
		}

		internal static object GetResDetailInfo(object e)
		{
			return ((ThingInfo)e).ResDetailInfo;
		}

		internal static void InvokeUpdateLocalResStructType(object e)
		{
			((ThingInfo)e).UpdateLocalResStructType();
		}

		internal static void InvokeHandleInspiration(object e)
		{
			((ThingInfo)e).HandleInspiration();
		}

		internal static void ClearThings(object e)
		{
			((Collection<ThingInfo>)e).Clear();
		}

		internal static object GetImageListContent(object e)
		{
			return ((DataTypeContent)e).ImageListContent;
		}

		internal static object GetImageFilterViewModel(object e)
		{
			return ((ImageListContentViewModel)e).ImageFilterViewModel;
		}

		internal static void InvokeResetValue(object e)
		{
			((ImageFilterViewModel)e).ResetValue();
		}

		internal static object GetContentViewModel(object e)
		{
			return ((ImageFilterViewModel)e).ContentViewModel;
		}

		internal static void SetListType(object e, ListType value)
		{
			((ListParamInfo)e).ListType = value;
		}

		internal static void InvokeSetFilterParams(object e, object i)
		{
			((FilterBaseViewModel)e).SetFilterParams((ListParamInfo)i);
		}

		internal static object GetRendererViewModel(object e)
		{
			return ((FilterBaseViewModel)e).RendererViewModel;
		}

		internal static object GetSortViewModel(object e)
		{
			return ((FilterBaseViewModel)e).SortViewModel;
		}

		internal static object GetClassifyContent(object e)
		{
			return ((DataTypeContent)e).ClassifyContent;
		}

		internal static object GetMyAddClassifyViewModel(object e)
		{
			return ((ClassifyContentViewModel)e).MyAddClassifyViewModel;
		}

		internal static void InvokeAddSetFilterParams(object e, object i)
		{
			((MyAddClassifyViewModel)e).SetFilterParams((ListParamInfo)i);
		}

		internal static void InvokeCollectSetFilterParams(object e, object i)
		{
			((MyCollectClassifyViewModel)e).SetFilterParams((ListParamInfo)i);
		}

		internal static object GetMyDownClassifyViewModel(object e)
		{
			return ((ClassifyContentViewModel)e).MyDownClassifyViewModel;
		}

		internal static void InvokeDownSetFilterParams(object e, object i)
		{
			((MyDownClassifyViewModel)e).SetFilterParams((ListParamInfo)i);
		}

		internal static void LogDebugMessage(object e)
		{
			GlobalCache.ConsoleDebug((string)e);
		}

		internal static void RecordUserBehavior(BehaviorUid behavior)
		{
			GlobalCache.RecordUserBehavior(behavior);
		}

		internal static bool CanUseClassify(bool isOnline, DataType resType, int curClassId, bool isShowTip)
		{
			// All four arguments go to the permission check unchanged, including whether it may
			// show a tip.
			return PermissionUtil.IsCanUseClassify(isOnline, resType, curClassId, isShowTip);
		}

		internal static bool IsAllNode(object e)
		{
			// Returns the node's IsDefaultNode flag.
			return ((TreeNode)e).IsDefaultNode;
		}

		internal static object GetMyCollectClassifyViewModel(object e)
		{
			return ((ClassifyContentViewModel)e).MyCollectClassifyViewModel;
		}

		internal static object GetSelectNode(object e)
		{
			// The node is returned as object. OpenRightMenu casts it to FavoritesNode.
			return ((MyCollectClassifyViewModel)e).GetSelectNode();
		}

		internal static void SetIsShowAdvertisement(object e, bool value)
		{
			((ImageListContentViewModel)e).IsShowAdvertisement = value;
		}
	}
}
