/*
 * Handles right-click menu actions on the current resource, ResInfo: editing it, viewing its
 * source file and deleting its source file. Each action closes the menu first and then hands
 * ResInfo on; edit is gated by an edit-permission check for DataType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Aliyun.OSS;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.Utils;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Inspiration;
using LocalManagement.Views.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        /// <summary>
        /// 编辑资产
        /// </summary>
        public void Modify()
        {
            // The menu closes before the permission check, so it hides even when the check returns
            // early.
            IsShowMenu = false;
            // The edit window takes local resources only (EditMainViewModel.Show leaves online ones).
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.EDIT, true)) return;
            EditMainViewModel.Show(ResInfo);
        }

        /// <summary>
        /// 查看源文件
        /// </summary>
        public void LookSourceFile()
        {
            IsShowMenu = false;
            MyAddListViewModel.OpenSourceFile(ResInfo);
        }

        /// <summary>
        /// 删除源文件
        /// </summary>
        public void DeleteSourceFile()
        {
            IsShowMenu = false;
            MyAddListViewModel managementInfoVm = null;
            // Deletion goes through the app view model cached for this DataType; if none is found,
            // or it has no list view model, nothing is deleted.
            var app = GlobalCache.GetAppViewModel(DataType);
            if (app == null) return;
            managementInfoVm = app.MyAddListViewModel;
            managementInfoVm?.DeleteSourceFile(ResInfo);
        }
    }
}
