/*
 * Runs the right-click menu commands for one resource (ResInfo) or a multi-selection (ResInfos).
 * Each command first closes its menu, then passes the resource or list to a Do* helper or a
 * dialog. The single-item compare and collect commands use ResInfo when it is set and fall back to
 * ResInfos otherwise. The batch commands filter the selection through TryGetFilteredRes and stop
 * when it returns false.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Cloud;
using LocalManagement.ViewModels.MyAdd.Windows;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace LocalManagement.ViewModels.MyAdd {
  public partial class RightMenuViewModel : ScreenEx {
    #region 弹出窗口操作

    public void UploadToCloud() {
      HideMenu();

      UploadLocalResViewModel.Show(ResInfo);
    }

    public void DownloadRes() {
      HideMenu();

      DoDownloadRes(ResInfo);
    }

    public void LikeRes() {
      HideMenu();

      // The flag is toggled before DoLikeRes runs, so the call receives the new like state.
      ResInfo.IsLikeOnlineRes = !ResInfo.IsLikeOnlineRes;

      DoLikeRes(ResInfo);
    }

    public void CompareRes() {
      HideMenu();

      if (ResInfo != null) {
        DoCompareRes(ResInfo);
      }
      else if (ResInfos != null) {
        DoCompareRes(ResInfos.ToArray());
      }
    }

    public void CollectRes() {
      HideMenu();

      if (ResInfo != null) {
        DoCollectRes(ResInfo);
      }
      else if (ResInfos != null) {
        DoCollectRes(ResInfos.ToArray());
      }
    }

    #endregion 弹出窗口操作

    #region 弹出批量操作
    public async void EditClassifyMany() {
      HideMenu();

      // Categories hold local resources (the menu enables this entry for them), as in UploadToCloudMany.
      if (!TryGetFilteredRes(false, out var infos)) {
        return;
      }

      // The category picker moves them: the classify call, then each local record.
      await SelectLocalClassifyViewModel.OpenClassifyView(infos, DataType);
    }

    public void LoveMany() {
      HideMenu();

      if (!TryGetFilteredRes(true, out var infos)) {
        return;
      }

      // One selected item toggles as in LikeRes. An empty list skips both branches' toggling and
      // goes to DoLikeRes unchanged.
      if (infos.Count == 1) {
        var first = infos.First();
        first.IsLikeOnlineRes = !first.IsLikeOnlineRes;
      }

      if (infos.Count <= 1) {
        DoLikeRes(infos.ToArray());
        return;
      }

      // 未全为已赞，则都点赞，否则都取消点赞。
      var isLike = !infos.All(m => m.IsLikeOnlineRes);

      // For example, if two of three items are liked, All is false and isLike is true, so all
      // three are set liked before a single DoLikeRes call.
      CoreUtil.ForEachEx(infos, (info) => {
        info.IsLikeOnlineRes = isLike;
      });

      DoLikeRes(infos.ToArray());
    }

    public void CompareMany() {
      HideMenu();

      if (TryGetFilteredRes(true, out var infos)) {
        DoCompareRes(infos.ToArray());
      }
    }

    public void CollectMany() {
      HideMenu();

      if (TryGetFilteredRes(true, out var infos)) {
        DoCollectRes(infos.ToArray());
      }
    }

    public void UploadToCloudMany() {
      HideMenu();

      if (!TryGetFilteredRes(false, out var infos)) {
        return;
      }

      UploadLocalResViewModel.Show(infos.ToArray());
    }

    public void DeleteResMany() {
      // Deletion takes ResInfos without filtering and clears only the batch menu flag. Nothing is
      // deleted when MyAddListVm is null.
      IsShowMultipleMenu = false;

      var infos = ResInfos;
      MyAddListVm?.DeleteSourceFile(infos.ToArray());
    }

    #endregion 弹出批量操作
  }
}
