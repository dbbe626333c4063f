/*
 * Handles three detail-screen actions: opening a file's location, choosing a style and editing
 * tags. Opening a location starts from the selected file's path and is blocked if the enterprise
 * permission check fails. In NAS mode the path is replaced by the first matching file from the
 * cached resource folder. The style and tag actions change state only when their dialog returns a
 * confirmed result.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Filter;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class DetailViewModel : ScreenEx
    {

        #region otherFunc 
        /// <summary>
        /// 打开文件管理器
        /// </summary>
        public async void OpenFileManager()
        {
            var context = new ClassifyContext();
            IsShowFileListRightMenu = false;
            context.Text = SelFileItem.Path;
            if (GlobalCache.IsEnterprise)
            {
                if (!GlobalCache.IsNasMode)
                {
                    // Outside NAS mode only the OpenFolder permission is checked, and the original
                    // path is kept.
                    if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.OpenFolder, true))
                        return;
                }
                else
                {
                    if (!PermissionUtil.IsCanOperate(ResInfo.DataType, OperateType.JumpExplorer, true))
                        return;
                    var dir = await GlobalCache.GetNasResFilesCache(ResInfo, false);
                    // Stops here if the NAS cache gives no folder path.
                    if (string.IsNullOrEmpty(dir))
                        return;
                    var fileList = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                    // Searches every subfolder and keeps the first file that MatchesText accepts.
                    context.Text = fileList.FirstOrDefault(context.MatchesText);
                }
            }
            System.Windows.Application.Current.Dispatcher.Invoke(context.ProcessText);
        }
        #endregion

        #region style
        /// <summary>
        /// 设置风格
        /// </summary>
        public async void SetStyle()
        {
            // Casting to object makes this a plain reference check, so any overloaded != operator
            // is bypassed.
            if ((object)ResInfo != null)
            {
                var style = await StyleViewModel.OpenStyleView(new List<ThingInfo>() { ResInfo }, ResInfo.DataType, SelStyle.Id);
                // Item1 means the dialog was confirmed, and Item2 holds the chosen style.
                if (style.Item1)
                {
                    SelStyle = style.Item2;
                    ResApiInfo.style_id = style.Item2.Id;
                }
            }
        }
        #endregion

        #region 标签
        /// <summary>
        /// 资源标签
        /// </summary>
        public async void UpdateResTags()
        {
            if ((object)ResInfo != null)
            {
                var rv = await TagViewModel.ModifyResTags(ResInfo);
                if (rv.Item1)
                {
                    // Clearing first means the returned tags replace the shown list instead of
                    // adding to it.
                    TagItems.Clear();
                    CoreUtil.AddRange(TagItems, rv.Item2);
                    ResApiInfo.tagname_list = ResInfo.ResApiInfo.tagname_list;
                }
            }
        }
        #endregion
    }

}
