/*
 * Handlers for the right-click menu's actions on the current selection, which is either one
 * resource in ResInfo or several in ResInfos. Most handlers close the menu with HideMenu(true)
 * before doing anything else. The pin, star and tag toggles call the API on a worker thread and
 * write the new state back onto ResInfo only when the call succeeds. The other handlers check
 * permissions, build dialog models from ResInfo, or pass the resource to helpers and other view
 * models.
 */
using PelneZa;
using PelneZa.Enums;
using PelneZa.Utils;
using PelneZa.ViewModels.Detail;
using LocalManagement.Models;
using LocalManagement.Models.V2;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.MyAdd.Inspiration;
using LocalManagement.ViewModels.V2.Root.Detail;
using LocalManagement.ViewModels.V2.Root.ImageListContent;
using LocalManagement.Views.MyAdd.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.RightMenu {
	public partial class RightMenuViewModel : ScreenEx {

		/// <summary>
		/// Runs the work on the thread pool inside TaskHelper.Execute; the caller does not wait for
		/// it to finish.
		/// </summary>
		public async void DecompressRendererRar(CommonModel info) {
			await Task.Run(() => {
				TaskHelper.Execute(() => DecompressRendererRarCore(info));
			});
		}

		/// <summary>
		/// A single selection takes priority: when ResInfo is set, ResInfos is ignored.
		/// </summary>
		public void RefreshPicture() {
			if (ResInfo != null) {
				RefreshResUrl(ResInfo);
				return;
			}
			if (ResInfos != null) {
				RefreshResUrl(ResInfos.ToArray());
			}

		}


		/// <summary>
		/// Shows ResInfo or else the first of ResInfos, and does nothing when neither yields an
		/// item. The detail view's selected image, which may be null, is passed along.
		/// </summary>
		public void LookBigPicture() {
			HideMenu(true);
			ThingInfo info = null;
			if (ResInfo != null) {
				info = ResInfo;
			} else {
				if (ResInfos != null) {
					info = ResInfos.FirstOrDefault();
				}
			}
			if (info == null) {
				return;
			}
			var window = new BigPictureView(info, DetailVm?.SelImageItem);
			window.ShowEx();
		}

		/// <summary>
		/// For one resource the copied text is its alias, or its thing type when NeedFillTableId is
		/// set. For several, it is "Images_" plus the non-empty aliases joined, so aliases a, "", b
		/// give "Images_" followed by a and b.
		/// </summary>
		public void CopyId() {
			HideMenu(true);
			string id = "";
			if (ResInfo != null) {
				if (!ResInfo.NeedFillTableId) {
					id = ResInfo.JalvoDorIdAlias;
				}  else {
				    id = ModelUtil.GetThingType(ResInfo).ToString();
				}
			} else if (ResInfos != null && ResInfos.Any(p => p.JalvoDorIdAlias.IsNotNullOrEmptyThis())) {
				id = "Images_" + ResInfos.Where(p => p.JalvoDorIdAlias.IsNotNullOrEmptyThis()).Select(p => p.JalvoDorIdAlias).Join();
			}
			if (!id.IsNotNullOrEmptyThis()) {
				return;
			}
			LogUtil.Info(id);
			if (!ClipboardUtil.SetText(id)) {
				return;
			}
			// The confirmation appears only if the clipboard write succeeded.
			MessageUtil.Add("已复制到剪贴板");
		}

		public void CollectMgnt() {
			CollectRes();
		}

		/// <summary>
		/// ResInfo must be non-null here. Items that need a table id go to the editor, and online
		/// resources that cannot be downloaded are refused. All others open the update dialog on a
		/// mirror copy of the resource.
		/// </summary>
		public void Modify() {
			HideMenu(true);
			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Update, true)) {
				return;
			}
			if (ResInfo.NeedFillTableId) {
				ShowEditor(ResInfo);
				return;
			}
			if (ResInfo.IsOnlineResCannotDown) {
				MessageUtil.Add("该资源不能修改");
				return;
			}
			var window = Caliburn.Micro.IoC.Get<ResDetailMainViewModel>()
				.ShowResOperateDlg(ReviseMirrorUtil.ResToRevise(ResInfo).ReviseToMirror(),
					OperateType: OperateType.Update);
		}


		public void LookNasCacheSourceFile() {
			HideMenu(true);
			CommonHelper.LookNasCacheSourceFile(ResInfo);
		}

		/// <summary>
		/// 查看本地源文件
		/// </summary>
		public void LookSourceFile() {
			HideMenu(true);
			var info = ResInfo;
			CommonHelper.LookSourceFile(info);
		}

		public void DeleteSourceFile() {
			HideMenu(true);
			// Falls back to the image view model of the content panel for the current DataType
			// when this menu has none.
			var vm = ImageListVm;
			if (vm == null) {
				vm = GlobalCache.GetDataTypeContentPanel(DataType)?.ImageListContent?.ImageViewModel;
			}
			if (vm == null) {
				return;
			}
			vm.DeleteSourceFile(ResInfo);
		}


		public async void SetTop() {
			if (ResInfo == null) {
				return;
			}
			await Task.Run(() => {
				// RelationCount -1 means pinned, so the toggle flips it. A count of 3 gives
				// SetTopInfo and then -1, and cancelling resets it to 0 instead of restoring the
				// old count.
				var isTop = ResInfo.RelationCount == -1;
				isTop = !isTop;
				var result = new APIResult();
				var id = ResInfo.JalvoDorIdAlias;
				try {
					if (isTop) {
						result = APIUtil.API2.RelationContinueThing.SetTopInfo(id);
					} else {
						result = APIUtil.API2.RelationContinueThing.CancelTopInfo(id);
					}
				} catch (Exception e) {
					// Exceptions are logged and swallowed, which leaves ResInfo unchanged.
					LogUtil.Error($"设置或取消置顶失败:", e);
					return;
				}

				if (!result.IsSucceed) {
					MessageUtil.Add(result.Message);
					return;
				}
				ResInfo.RelationCount = isTop ? -1 : 0;
			});
		}

		public async void SetTag() {
			if (ResInfo == null) {
				return;
			}
			await Task.Run(() => {

				// The old tag is taken from ResInfo, and the new tag from the mirror built out of
				// it.
				var oldTag = ResInfo.Tag;

				var curInfo = ReviseMirrorUtil.ResToRevise(ResInfo).ReviseToMirror();
				var newTag = curInfo.TagName;

				var result = new APIResult();
				var id = ResInfo.JalvoDorIdAlias;
				try {
					result = APIUtil.API2.LocalThing.UpdateTagInfo(id, oldTag, newTag);
				} catch (Exception e) {
					LogUtil.Error($"修改标签信息失败:", e);
					return;
				}

				if (!result.IsSucceed) {
					MessageUtil.Add(result.Message);
					// On failure the mirror's tag fields go back to ResInfo's values.
					curInfo.TagName = oldTag;
					curInfo.TagId =  ResInfo.TagId;
					return;
				}
				// Only a successful call updates Tag, TagName and TagId on ResInfo.
				ResInfo.Tag = newTag;
				ResInfo.TagName = newTag;
				ResInfo.TagId = curInfo.TagId;
			});
		}

		public async void SetStar() {
			if (ResInfo == null) {
				return;
			}
			await Task.Run(() => {
				// RelationLevel 5 means starred, and unstarring sets it to 0.
				var isStar = ResInfo.RelationLevel == 5;
				isStar = !isStar;
				var result = new APIResult();
				var id = ResInfo.JalvoDorIdAlias;
				try {
					if (isStar) {
						result = APIUtil.API2.RelationContinueThing.SetStartInfo(id);
					} else {
						result = APIUtil.API2.RelationContinueThing.CancelStartInfo(id);
					}
				} catch (Exception e) {
					LogUtil.Error($"设置或取消加星失败:", e);
					return;
				}

				if (!result.IsSucceed) {
					MessageUtil.Add(result.Message);
					return;
				}
				ResInfo.RelationLevel = isStar ? 5 : 0;
			});
		}

		public void Export() {
			HideMenu(true);
			if (!PermissionUtil.IsCanOperate(DataType, OperateType.Export, true)) {
				return;
			}
			// Several selected items are filtered to real resources. A single item must be a
			// resource. Any render-farm item blocks the whole export.
			var infos = new List<ThingInfo>();
			if (ResInfos != null) {
				infos.AddRange(ResInfos.Where(p => p.IsResource()));
				if (!infos.Any()) {
					MessageUtil.Add("请选择要导出的结果集");
					return;
				}
			} else {
				if (ResInfo == null || !ResInfo.IsResource()) {
					MessageUtil.Add("该资源没有本地源文件");
					return;
				}
				infos.Add(ResInfo);
			}
			if (infos.Any(p => p.IsRenderFarm())) {
				MessageUtil.Add("所选资源中包含不能导出的资源");
				return;
			}

			// Only DataType.External continues to the export window; every other type ends with a
			// message.
			if (DataType == DataType.External) {
				if (!PermissionUtil.IsCanOperate(DataType, OperateType.Export, true)) {
					return;
				}
			} else {
				if (!PermissionUtil.IsCanOperate(DataType, OperateType.Export, true)) {
					return;
				}
				MessageUtil.Add("当前数据类型不支持导出");
				return;
			}
			// An export window that is already open is brought forward instead of opening a second
			// one.
			var w = PelneZa.WindowUtil.GetWindowDataContext<ExportInspirationViewModel>();
			if (w != null) {
				w.Item1.Activate();
				return;
			}
			var info = PelneZa.IoC.Create<ExportInspirationViewModel>();
			info.LoadData(infos);
			info.ShowDialog(380, 220);
		}

		/// <summary>
		/// ResInfo must be non-null. Returns false for panoramas and when no image with Status 1
		/// has a path. The image-type check runs through NasUtil.Execute.
		/// </summary>
		public bool CanCompositePanorama() {
			if (IsPanoramaThing(ResInfo)) {
				return false;
			}
			string thumbnail = ResInfo.ImageList.FirstOrDefault(o => o.Status == 1)?.ImageRelativePath;
			if (thumbnail.IsNullOrEmptyThis()) {
				return false;
			}
			return NasUtil.Execute<bool>(() => PathUtil.IsImage(thumbnail));
		}

		[SuppressMessage("Style", "IDE1006:命名样式", Justification = "<挂起>")]
		public async void CompositePanorama() {
			HideMenu(true);
			if (!CanCompositePanorama()) {
				return;
			}
			var info = new EditImageTagModel();
			// Uses the same first Status 1 image that CanCompositePanorama checked.
			NasUtil.Execute(() => {
				info.ImagePath = ResInfo.ImageList.Where(o => o.Status == 1).FirstOrDefault()?.ImageRelativePath;
			});
			var result = new DialogResult();
			// InspirationType -1 makes IsInspiration false below.
			info.InspirationType = -1;
			info.ImageModel = result.GetResImg(ResInfo.JalvoDorIdAlias);
			info.ImageModel.ChannelStyles = ResInfo.ChannelStyles;
			info.ImageModel.ChannelPlaces = ResInfo.ChannelPlaces;

			result.CanNotFromDlg = true;
			result.ResInfo = ResInfo;
			result.DataType = ResInfo?.DataType ?? DataType.DrawPicture;
			result.IsInspiration = info.InspirationType > -1;
			ShowEditImageTagWindow(result, editType: EditType.Panorama);
		}

		public async void EditPanorama() {
			HideMenu(true);
			// Takes the first image whatever its status, unlike CompositePanorama.
			var image = ResInfo.ImageList.FirstOrDefault();
			if (image == null) {
				MessageUtil.Add("请先添加原图");
				return;
			}
			var info = new EditUploadImageTagModel(image);
			var result = new EditUploadImageTagViewModel();
			info.InspirationType = -1;
			info.InspirationUpType = -1;
			info.ImageModel = result.GetResImg(ResInfo.JalvoDorIdAlias);
			info.ImageModel.LoadFromThings = true;
			info.ImageModel.ChannelStyles = ResInfo.ChannelStyles;
			info.ImageModel.ChannelPlaces = ResInfo.ChannelPlaces;
			info.IsVideo = ResInfo.IsVideo;
			info.ResDataType = ResInfo.DataType;
			result.CanNotFromDlg = true;
			result.ResInfo = ResInfo;
			result.DataType = ResInfo?.DataType ?? DataType.DrawPicture;
			result.MainVm = GlobalCache.MainVm;
			result.IsInspiration = info.InspirationType > -1;
			result.IsUpInspiration = info.InspirationUpType > -1;
			// The window is shown through TaskHelper.ExecuteAsync, so this method does not wait
			// for it.
			TaskHelper.ExecuteAsync(() => {
				ShowImageTagWindow(result, editType: EditType.Panorama);
			});
		}

		public void UploadToCloud() {
			HideMenu(true);
			UploadLocalResViewModel.Show(ResInfo);
		}
	}
}
