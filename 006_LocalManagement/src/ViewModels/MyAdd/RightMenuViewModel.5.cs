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

    public void UploadToCloudMany() {
      HideMenu();

      if (!TryGetFilteredRes(false, out var infos)) {
        return;
      }

      UploadLocalResViewModel.Show(infos.ToArray());
    }

    public void DeleteResMany() {
      // Only closes the multi-select menu, whereas the other actions call HideMenu. The delete
      // call is skipped when MyAddListVm is null.
      IsShowMultipleMenu = false;

      var infos = ResInfos;
      MyAddListVm?.DeleteSourceFile(infos.ToArray());
    }

    #endregion 弹出批量操作
  }
}
