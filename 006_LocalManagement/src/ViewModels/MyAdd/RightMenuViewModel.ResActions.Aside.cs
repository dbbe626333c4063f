using HandyControl.Controls;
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
    public async void DeleteCloud() {
      // Reads the cloud flag and cloud type before the confirmation dialog. The callback then uses
      // these values rather than reading them again after the user answers.
      var isInCloud = ResInfo.IsInCloud;
      var cloudType = ResInfo.CloudType;

      var iconKind = SystemEx.Instance.AnMgr.PackIconKind;
      Growl.AskGlobal($"确定要删除吗？此操作不可恢复", (isConfirmed) => {
        if (isConfirmed) {
          UCGrowlUtil.ShowAskGlobalTip($"正在删除，请稍等……", iconKind);

          var isSuccess = false;

          // Only the two known cloud types are handled. Any other type throws inside the dialog
          // callback.
          switch (cloudType) {
            case CloudType.GeJiCloud:
              isSuccess = GeJiCloudApi.DeleteRes(new[] { ResInfo });
              break;
            case CloudType.LiuYunKu:
              isSuccess = LiuYunKuApi.DeleteRes(new[] { ResInfo });
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }

          if (isSuccess) {
            Growl.ClearGlobal();

            // The success tip appears only when the item was in the cloud at the time the menu
            // action started.
            if (isInCloud) {
              Msg.ShowTip($"删除成功");
            }
          }
          else {
            Msg.ShowError($"删除失败");
          }
        }

        // Returns true whether the user confirms or cancels.
        return true;
      });
    }

    public void GoToWebRes() {
      HideMenu();

      if (ResInfo != null) {
        DoGoToWebRes(ResInfo);
      }
      else if (ResInfos != null) {
        DoGoToWebRes(ResInfos.ToArray());
      }
    }

    public void ShareRes() {
      HideMenu();

      if (ResInfo != null) {
        DoShareRes(ResInfo);
      }
      else if (ResInfos != null) {
        DoShareRes(ResInfos.ToArray());
      }
    }

    public void DownLoadMany() {
      HideMenu();

      var infos = ResInfos;
      // Splits the selection by where each item lives. The middle group is discarded, so those
      // items are neither downloaded nor warned about.
      var (cloudResInfo, _, localResInfo) = ThingInfo.DistinguishRes(infos);

      // A selection mixing cloud and local items is refused as a whole, and nothing is downloaded.
      if (cloudResInfo.Any() && localResInfo.Any()) {
        NoticeUtil.ShowWarning($"{SourceName.LocalRes}无需下载");

        return;
      }

      if (cloudResInfo.Any()) {
        DoDownloadRes(cloudResInfo.ToArray());
      }

      if (localResInfo.Any()) {
        DownloadLocalResViewModel.Show(localResInfo.ToArray());
      }
    }

    public void EditTagsMany() {
      LiuYunKuApi.EditResLabel();

      HideMenu();
    }

    public void EditStyleMany() {
      LiuYunKuApi.EditResStyle();

      HideMenu();
    }

    /// <summary>
    /// 过滤，符合资源的列表
    /// </summary>
    /// <param name="isOnline"></param>
    /// <param name="infos"></param>
    /// <returns></returns>
    private bool TryGetFilteredRes(bool isOnline, out List<ThingInfo> infos) {
      infos = null;

      // Keeps only the items whose cloud flag matches isOnline. If none match, a warning is shown,
      // infos stays null, and the method returns false.
      var list = ResInfos.Where(m => m.IsInCloud == isOnline).ToList();
      if (!list.Any()) {
        NoticeUtil.ShowWarning($"所选{(isOnline ? "在线资源" : "本地资源")}暂不支持该操作");

        return false;
      }

      infos = list;

      return true;
    }

    public void EditNameMany() {
      HideMenu();

      // The permission check runs before filtering, so a user without permission sees no "not
      // supported" warning.
      if (!PermissionUtil.IsCanOperate(DataType, OperateType.EditName, true)) {
        return;
      }

      // Renaming applies only to local items, so cloud items in the selection are dropped
      // silently.
      if (!TryGetFilteredRes(false, out var infos)) {
        return;
      }

      Msg.ShowDialog(new EditNameViewModel(infos), size: new WindowSize<int, int>(380, 260));
    }

    public void ExportMany() {
      // The filtered list is used only as a guard. Export runs without being passed these items.
      if (!TryGetFilteredRes(false, out var infos)) {
        return;
      }

      Export();
    }

    public async void CompressMany() {
      HideMenu();

      var infos = ResInfos;

      UCGrowlUtil.ShowGrowlTip($"正在压缩，请稍等……");

      var crypto = "AES";
      var isOriginal = false;
      var isSuccess = await Services.VideoMergeService.CompressByVideoSegmentsFile(infos, crypto, isOriginal, Services.VideoMergeService.Description);

      if (isSuccess) {
        Msg.ShowTip($"压缩成功");
      }
      else {
        Msg.ShowError($"压缩失败");
      }
    }

    public void DecompressMany() {
      HideMenu();

      var infos = ResInfos;

      DoDecompressMany(infos, false);
    }

    public void CleanFolderMany() {
      HideMenu();

      var infos = ResInfos;

      DoDecompressMany(infos, true);
    }

    /// <summary>
    /// One routine serves both decompressing and cleaning folders. isCleanFolder sets both the
    /// wording shown to the user and the service mode.
    /// </summary>
    private async void DoDecompressMany(List<ThingInfo> infos, bool isCleanFolder) {
      var TAG = isCleanFolder ? "清理" : "解压";

      UCGrowlUtil.ShowGrowlTip($"正在{TAG}，请稍等……");

      var crypto = "AES";
      var isCleanFolder2 = isCleanFolder;
      // Item1 of the result is the success flag. Item2 is the message appended to the completion
      // tip.
      var result = await Services.VideoMergeService.DecompressByVideoSegment(infos, crypto, isCleanFolder2);

      var isSuccess = result.Item1;
      var msg = result.Item2;
      if (isSuccess) {
        Msg.ShowTip($"{TAG}完成，{msg}");
      }
      else {
        Msg.ShowError($"{TAG}失败");
      }
    }

    public async void MergeResMany() {
      HideMenu();

      var infos = ResInfos;

      var exc = new List<DataType>();

      UCGrowlUtil.ShowGrowlTip($"正在合并、转码，请稍等……");

      var destFolder = CommonUtil.CombinePath(XmlUtil.ProjectResLesson, "已上传");
      // An empty result list counts as failure. Merged output goes under the "已上传" folder inside
      // ProjectResLesson.
      var resList = await Services.VideoMergeService.CreateBigVideoBySmallVideos(DataType.合并, false, infos, exc, FileUploadMethod.MergeUpload, destFolder);

      if (resList.Any()) {
        Msg.ShowTip($"合并转码成功，请查看{SourceName.LocalRes}");
      }
      else {
        Msg.ShowError($"合并转码失败");
      }
    }

    public void RechargeMoney(CommonModel info) { }

    public void BuyNoble(CommonModel info) { }
  }
}
