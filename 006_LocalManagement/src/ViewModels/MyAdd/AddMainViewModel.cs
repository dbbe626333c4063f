/*
 * Hosts one AddWayViewModel tab per data type and activates the tab for the type it was built
 * with. The static Show method opens nothing when the NAS connection or add permission checks
 * fail, and reuses an existing add window if one is found. Otherwise it opens a fixed-size window
 * and attaches a key handler that closes it on the configured shortcut. FastAdd switches tabs and
 * feeds images and paths to a single-add child, and ShowProgressBar toggles the bar on whichever
 * instance WindowUtil finds.
 */
using Caliburn.Micro;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LocalManagement.ViewModels.MyAdd.Single;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd
{
    public class AddMainViewModel : Conductor<IScreen>.Collection.OneActive
    {
        readonly DataType _DataType;
        private DataType DataType => this._DataType;

        public AddMainViewModel(DataType dataType)
        {
            DisplayName = "添加页";
            this._DataType = dataType;
        }

        #region 显示进度条
        bool _IsShowProgressBar = false;
        public bool IsShowProgressBar
        {
            get => this._IsShowProgressBar;
            set => this.Set(ref this._IsShowProgressBar, value);
        }
        #endregion

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            #region 单页
            // The view can load again, so this guard keeps the six tabs from being added twice.
            if (this.Items.Any())
                return;

            this.Items.Add(new AddWayViewModel(DataType.Model));
            this.Items.Add(new AddWayViewModel(DataType.Material));
            this.Items.Add(new AddWayViewModel(DataType.Light));
            this.Items.Add(new AddWayViewModel(DataType.Texture));
            this.Items.Add(new AddWayViewModel(DataType.SU));
            this.Items.Add(new AddWayViewModel(DataType.LightCase));

            // If no tab matches the constructor's type, no tab is activated here.
            var vm = this.Items.FirstOrDefault(t => ((AddWayViewModel)t).DataType == this.DataType);
            if (vm != null)
                this.ActivateItemAsync(vm);
            #endregion
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Gives focus back to the application's main window whenever this conductor
            // deactivates, including on close.
            Application.Current.MainWindow.Activate();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #region 快速添加
        public      void FastAdd(DataType dataType, IEnumerable<string> pictures, IEnumerable<string> paths)
        {
            // First throws if no tab has the given type. The activation task is not awaited, so
            // the tab switch may still be pending while its child is filled.
            var item = this.Items.First(t => (t as AddWayViewModel).DataType == dataType);
            this.ActivateItemAsync(item);
            var       vm = (item as AddWayViewModel).Items.FirstOrDefault(t => t is Single.SingleAddViewModel) as Single.SingleAddViewModel;
            vm?.TextViewModel.AddImage(pictures.ToArray());

            // If there is no single-add child, neither images nor paths are added. Otherwise paths
            // go to the first item of its file view model, and First throws if that list is empty.
            if (vm == null) return;
            vm.FileViewModel.Items.First().AddPaths(paths.ToArray());
        }
        #endregion

        #region 视窗
        public async static Task<AddMainViewModel> Show(DataType dataType)
        {
            #region 断开nas连接不能添加
            if (!GlobalCache.IsSuccessConnectNas(null))
                return null;
            #endregion

            #region 权限判断
            if(!PermissionUtil.IsCanOperate(dataType, PelneZa.Enums.OperateType.Add, true))
                return null;
            #endregion

            #region 只能一个窗口
            // An existing window is brought to the front and its view model is returned, so the
            // requested dataType is not applied to it. The shared fast-path list is cleared on
            // this path.
            var        win = WindowUtil.GetWindowDataContext<AddMainViewModel>();
            if (win != null)
            {
                var window = win.Item1;
                #region 显示在最前面
                window.Activate();
                GlobalCache.FastPathList.Clear();
                #endregion
                return win.Item2;
            }
            #endregion

            var vm = new AddMainViewModel(dataType);

            #region 定位窗口
            var parameters = new Dictionary<string, object>
            {
                ["Width"] = 700,
                ["Height"] = 790,
                ["ResizeMode"] = ResizeMode.CanMinimize,
                ["Title"] = "添加资源",
                ["ShowInTaskbar"] = true,
                ["IconStr"] = "PictureMultipleOutline"
            };
            #endregion

            #region 显示窗口
            await new WindowManager().ShowWindowAsync(vm, null, parameters);
            #endregion

            // The window is looked up again after showing, and the key handler is attached only if
            // it is found.
            var shown = WindowUtil.GetWindowDataContext<AddMainViewModel>();
            if (shown != null)
                shown.Item1.KeyDown += ShowWindow_KeyDown;

            return vm;
        }

        #region 快捷键
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void ShowWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is Window window)) return;

            // Reads the configured close shortcut and compares it with the pressed key's
            // virtual-key code.
            var now = (PelneZa.Options.ViewModels.Mapkeys)IoC.Get<PelneZa.IOptionsService>().Options.Mapkeys;
            var now_ret = NewShortcutKeyUtil.IsKeyDown(now, KeyInterop.VirtualKeyFromKey(e.Key));
            if (now_ret)
                window.Close();

        }
        #endregion
        #endregion

        #region 进度条正在显示
        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="isShow"></param>
        public static void ShowProgressBar(bool isShow)
        {
            // Does nothing when no add window is open.
            var window = WindowUtil.GetWindowDataContext<AddMainViewModel>();
            if (window == null)
                return;

            window.Item2.IsShowProgressBar = isShow;
        }
        #endregion
    }
}
