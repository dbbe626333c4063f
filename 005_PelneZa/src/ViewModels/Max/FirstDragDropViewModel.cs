/*
 * Lets the user drag the deployed script file out of this window as a file drop. DragScriptToMax
 * builds the file path from the launcher's data folder and ScriptToolDeployViewModel.ScriptName,
 * runs a copy-only drag, and records in IsSuccess whether a target accepted the drop. Determine
 * closes the window and Show opens it docked at the bottom.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using KuWService;
using RalriLia;
using Newtonsoft.Json;

namespace PelneZa.ViewModels.Max
{
    /// <summary>
    /// 首次拖拽视图模型
    /// </summary>
    public class FirstDragDropViewModel : ScreenEx
    {
        public FirstDragDropViewModel()
        {
            this.DisplayName = LanguageManager.GetValue("System.DragDropScriptTitle");
        }
        private System.Windows.Media.Imaging.BitmapSource _maxImage;
        public System.Windows.Media.Imaging.BitmapSource MaxImage
        {
            get { return this._maxImage; }
            set { SetAndNotify(ref this._maxImage, value); }
        }
        private bool _isSuccess;
        public bool IsSuccess
        {
            get { return this._isSuccess; }
            set
            {
                // Change notification is raised on every assignment, including one that does not
                // change the value, because NotifyOfPropertyChange is called unconditionally.
                this._isSuccess = value;
                this.NotifyOfPropertyChange(() => IsSuccess);
            }
        }
        /// <summary>
        /// 加载
        /// </summary>
        public override void LoadData()
        {
        }

        /// <summary>
        /// 拖拽脚本到3dmax中
        /// </summary>
        /// <param name="sender"></param>
        public void DragScriptToMax(object sender)
        {
            var script = System.IO.Path.Combine(WebHandle.KuMax.Launcher.Instance.DataPath, ScriptToolDeployViewModel.ScriptName);
            // If the sender is not a DependencyObject or the script file is missing, no drag
            // starts and IsSuccess keeps its previous value; DoDragDrop blocks until the drop
            // ends, and since only Copy is offered, any result other than None means a target
            // accepted the file.
            if (sender is DependencyObject source && System.IO.File.Exists(script))
                IsSuccess = DragDrop.DoDragDrop(source, new DataObject(DataFormats.FileDrop, new[] { script }), DragDropEffects.Copy) != DragDropEffects.None;
        }

        /// <summary>
        /// 确定.
        /// </summary>
        public override void Determine()
        {
            this.TryClose();
        }

        /// <summary>
        /// 打开帮助
        /// </summary>
        public void OpenHelp()
        {
        }

        /// <summary>
        /// 显示.
        /// </summary>
        public static void Show()
        {
            KuWeb.WebAPI.WindowHelper.Show<FirstDragDropViewModel, PelneZa.Views.Max.FirstDragDropView>(true, Dock.Bottom);
        }
    }
}
