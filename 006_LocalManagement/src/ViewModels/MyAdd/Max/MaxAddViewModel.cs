/*
 * Builds a screen whose title and two hint texts depend on the data type it is given, and offers
 * three actions that the view binds to. The main action runs a connection check, then a login
 * check, then an add-permission check. It then finds the tool windows, lets the user pick one when
 * there are several, and brings that window to the front. It then starts the helper executable
 * with the data type, the window's process id and an enterprise flag, and closes the hosting add
 * window. The two browser actions refuse the inspiration type and otherwise open a browser URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd.Windows;

namespace LocalManagement.ViewModels.MyAdd.Max
{
    /// <summary>
    /// Screen for moving library resources into the external transfer tool: it locates the tool
    /// window, launches the SoldaLix.exe tool against it, or opens a browser page.
    /// </summary>
    public class MaxAddViewModel : ScreenEx
    {
        /// <summary>
        /// Fixed at construction; it picks the hint texts, is the type checked for add permission,
        /// and is sent as the first launch argument.
        /// </summary>
        private readonly DataType _dataType;

        public MaxAddViewModel(DataType dataType)
        {
            _dataType = dataType;
            // The title is set before the branches so every data type gets one; types other than
            // video, picture and audio leave both hint texts null.
            DisplayName = "极限网盘移动工具";
            if (dataType == DataType.inspiration)
            {
                DisplayName = "极限网盘移动工具";
                IsInspiration = true;
            }

            if (dataType == DataType.video)
            {
                TextInfo1 = "适用于将柳云库中资源，迁移到123woow网盘！";
                TextInfo2 = "1.点击‘浏览器方式’添加。若检测到迁移失败，请再局域网环境中操作 \n2.若未安装极限理器，或未运行则选择‘协议方式’，文件较小时使用";
            }
            else if (dataType == DataType.picture)
            {
                TextInfo1 = "适用于将柳云库中资源，迁移到123woow网盘！";
                TextInfo2 = "1.点击‘浏览器方式’添加。若检测到迁移失败，请再局域网环境中操作 \n2.若未安装123moo理器，或未运行则选择‘协议方式’，文件较小时使用";
            }
            else if (dataType == DataType.audio)
            {
                TextInfo1 = "适用于将柳云库中资源，迁移到百度网盘！";
                TextInfo2 = "1.点击‘浏览器方式’添加。若检测到迁移失败，请再局域网环境中操作 \n2.若未安装极限理器，或未运行则选择‘协议方式’，文件较小时使用";
            }
        }

        private DataType DataType => _dataType;
        public bool IsInspiration
        {
            get => _IsInspiration;
            set => Set(ref _IsInspiration, value);
        }
        private bool _IsInspiration;
        public string TextInfo1
        {
            get => _TextInfo1;
            set => Set(ref _TextInfo1, value);
        }

        private string _TextInfo1;

        public string TextInfo2
        {
            get => _TextInfo2;
            set => Set(ref _TextInfo2, value);
        }

        private string _TextInfo2;
        public async void OpenSoldaLix()
        {
            // Each guard ends the action at its first failure, so the login is only awaited once
            // the connection check has passed.
            if (!GlobalCache.IsSuccessConnectNas(this)) return;
            if (!await GlobalCache.EnsureLogin()) return;
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true)) return;

            var items = NativeMethodHelper.GetMaxToolWindows();
            if (!items.Any())
            {
                ShowMessage("请先登录极限网盘移动工具！");
                return;
            }

            IntPtr name;
            if (items.Count > 1)
            {
                // Keys are the handles' string form, which is distinct for each window, so no
                // entry overwrites another.
                var data = new Dictionary<string, string>();
                foreach (var item in items)
                    data[item.ToString()] = NativeMethodHelper.GetWindowTitle(item);

                var vm = new SelectItemViewModel(data, "请选择极限理器", "打开", false);
                var result = await IoC.Get<IWindowManager>().ShowDialogAsync(vm, null,
                    WindowUtil.CreateSettings(500, 360, vm.DisplayName));
                // The dialog result is a nullable bool, so a cancelled or closed dialog also
                // returns here.
                if (result != true)
                    return;
                var common = vm.GetSelectedItems().FirstOrDefault();
                if (common == null)
                    return;

                // The selected entry's Data is parsed as a 64-bit number and cast to the handle
                // used from here on.
                name = (IntPtr)long.Parse(common.Data.ToString());
            }
            else
            {
                name = items.First();
            }

            // The chosen window is brought to the foreground before the helper process is started.
            NativeMethodHelper.SwitchToThisWindow(name, true);
            try
            {
                // The process id of the process that owns the chosen window becomes the second
                // launch argument.
                NativeMethodHelper.GetWindowThreadProcessId(name, out var processId);
                var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoldaLix.exe");
                // A missing executable shows the same failure text as the exception path but
                // writes no error log.
                if (!System.IO.File.Exists(path))
                {
                    ShowMessage($"添加{_dataType}失败！");
                    return;
                }

                var p = new Process {StartInfo = {CreateNoWindow = false}};
                p.StartInfo.FileName = path;
                // Enterprise mode sends 1 as the last argument, and any other mode sends 0.
                var rep = GlobalCache.IsEnterprise ? 1 : 0;
                // SoldaLix takes "<type> <3ds Max pid> 1 <flag>" as ObreDor starts it. For example,
                // a model with process 4812 on a local network gives "1 4812 1 1".
                p.StartInfo.Arguments = string.Format("{0} {1} 1 {2}", (int) _dataType, processId, rep);
                p.Start();

                // The add window is closed only after Start has returned without throwing, and
                // only if a window with that data context is found.
                var res = WindowUtil.GetWindowDataContext<AddMainViewModel>();
                if (res != null)
                    res.Item1.Close();
            }
            catch (Exception e)
            {
                ShowMessage($"添加{_dataType}失败！");
                e.AddErrorLog($"添加{_dataType}失败！");
            }
        }

        /// <summary>
        /// Matches AddByNormenoBrowser step for step: inspiration shows a message, and other types
        /// open the browser once the connection check passes.
        /// </summary>
        public void OpenBrowserPluginWeb()
        {
            if (DataType == DataType.inspiration)
            {
                ShowMessage("请先安装123moo插件！");
                return;
            }
            if (!GlobalCache.IsSuccessConnectNas(this)) return;
            GlobalCache.OpenBrowserUrl("");
        }

        public void AddByNormenoBrowser()
        {
            if (DataType == DataType.inspiration)
            {
                ShowMessage("请先安装123moo插件！");
                return;
            }
            if (!GlobalCache.IsSuccessConnectNas(this)) return;
            GlobalCache.OpenBrowserUrl("");
        }
    }
}
