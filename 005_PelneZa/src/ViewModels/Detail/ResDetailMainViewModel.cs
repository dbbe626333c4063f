/*
 * Hosts resource detail tabs in a Caliburn.Micro conductor that keeps one tab active at a time,
 * and routes window activation, arrow keys and shortcut commands to those tabs. The static Show
 * builds a ResDetailViewModel from a ResDto and either adds it as a tab or places it into the
 * window's "DetailPanel", getting the conductor from IoC. Detail tabs are disposed when they pass
 * through DeactivateItemAsync. OldResList and IsOpenRecord decide whether old-version records are
 * shown, and IsOpenRecord reads false whenever the list holds fewer than two entries.
 */
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PelneZa.Options.ViewModels;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using Caliburn.Micro;

namespace PelneZa.ViewModels.Detail
{
    public partial class ResDetailMainViewModel : Conductor<IScreen>.Collection.OneActive
    {
        private ShortcutKeyViewModel _shortcutKey;
        /// <summary>
        /// 快捷键模型
        /// </summary>
        public ShortcutKeyViewModel ShortcutKey
        {
            get { return _shortcutKey; }
            set
            {
                _shortcutKey = value;
            }
        }


        /// <summary>
        /// 窗口激活置顶
        /// </summary>
        public void SetTop()
        {
            // With no view attached yet, the window manager opens a window for this conductor;
            // otherwise the window that holds the view is activated. ShowWindowAsync is not
            // awaited.
            if (GetView() == null)
                GlobalInfo.WindowManager.ShowWindowAsync(this);
            else
                Window.GetWindow((DependencyObject)GetView())?.Activate();
        }

        /// <summary>
        /// 窗口按键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    // IndexOf gives -1 when ActiveItem is null or not in Items. For example, with
                    // three tabs and index 0 active, Left computes -1 and nothing happens, while
                    // Right computes 1 and switches to the second tab.
                    var leftIndex = this.Items.IndexOf(this.ActiveItem) - 1;

                    if (leftIndex >= 0)
                    {
                        // The returned task is not awaited, so KeyDown returns before the switch
                        // finishes.
                        ChangeActiveItemAsync(this.Items[leftIndex], true);
                    }
                    break;
                case Key.Right:
                    var rightIndex = this.Items.IndexOf(this.ActiveItem) + 1;
                    if (rightIndex <= this.Items.Count - 1)
                    {
                        ChangeActiveItemAsync(this.Items[rightIndex], true);
                    }
                    break;
            }
        }

        /// <summary>
        /// 当视图完成载入
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            // InitData runs before the base handler, so SetTop has already been called when
            // base.OnViewLoaded runs.
            InitData();

            base.OnViewLoaded(view);
        }

        /// <summary>
        /// 视图关闭时
        /// </summary>
        /// <param name="item"></param>
        /// <param name="close"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override Task DeactivateItemAsync(IScreen item, bool close, CancellationToken cancellationToken = default)
        {
            // Each ResDetailViewModel is disposed here whatever the close flag is, before the base
            // conductor handles the deactivation.
            if (item is ResDetailViewModel model)
            {
                model?.Dispose();
            }
            return base.DeactivateItemAsync(item, close, cancellationToken);
        }

        private ObservableCollection<ResDto> _oldResList = new ObservableCollection<ResDto>();
        /// <summary>
        /// 老版本数据列表
        /// </summary>
        public ObservableCollection<ResDto> OldResList
        {
            get { return _oldResList; }
            set
            {

                _oldResList = value;
            }
        }

        private RelayCommand _ctrlVCommand;

        /// <summary>
        /// 窗口快捷按键
        /// </summary>
        public RelayCommand CtrlVCommand
        {
            get
            {
                // Each read of the property builds a new command, and the field only keeps the
                // latest one.
                _ctrlVCommand = new RelayCommand(async (a) =>
                {
                    var view = this.GetView() as Window;
                    view.Activate();
                    // The active detail model is taken from the window's data context. If it has
                    // no KeyCommand, the window is activated and nothing else happens.
                    var model = view.FindDataContext() as ResDetailViewModel;
                    if (model.KeyCommand == null)
                        return;

                    // The await yields once, so KeyCommand runs in a later continuation and
                    // receives this conductor as its parameter.
                    await System.Threading.Tasks.Task.Delay(1);
                    model.KeyCommand?.Execute(this);
                }, (a) => { return true; });
                return _ctrlVCommand;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            SetTop();
        }

        /// <summary>
        /// 清除矫正数据
        /// </summary>
        public void ClearOld()
        {
            // With fewer than two old records there is nothing to correct, and IsOpenRecord keeps
            // its current value.
            if (this.OldResList == null || this.OldResList.Count <= 1)
                return;
            // Any entry with a non-zero OldVersionResId turns IsOpenRecord on. This loop never
            // turns it off.
            for (int i = 0; i < OldResList.Count; i++)
            {
                if (OldResList[i].OldVersionResId != 0)
                {
                    IsOpenRecord = true;
                    break;
                }
            }
            for (int i = 0; i < this.Items.Count; i++)
            {
                var item = Items[i];
                if (item is ResDetailViewModel model)
                {
                    // Only tabs that have no ResId of their own and that point to an old version
                    // are closed. The close calls are not awaited.
                    if (model.ResId == 0 && model.ResDetail.OldVersionResId > 0)
                    {
                        DeactivateItemAsync(item, true);
                    }
                }
            }
        }

        private RelayCommand _doubleClick;
        public RelayCommand DoubleClick
        {
            get
            {
                // As with the other commands here, every read of the property creates a new
                // RelayCommand.
                _doubleClick = new RelayCommand(FocusOut);
                return _doubleClick;
            }
        }

        private RelayCommand _closeCmd;
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand CloseCmd
        {
            get
            {
                _closeCmd = new RelayCommand((a) =>
                {
                    this.FocusOut(a);
                    ;
                });
                return _closeCmd;
            }
        }

        /// <summary>
        /// 加载旧数据
        /// </summary>
        public void OpenOldRecord()
        {
            var last = Items.LastOrDefault();
            // Loading old records happens only when the last tab has no KeyCommand. Its
            // OldVersionCommand then runs with a null parameter.
            if (last is ResDetailViewModel model && model.KeyCommand == null)
            {
                IsOpenRecord = true;
                model.OldVersionCommand.Execute(null);
            }
        }

        private bool _isOpenRecord;
        //是否显示旧版记录
        public bool IsOpenRecord
        {
            get
            {
                // This check comes before the stored flag, so a value set earlier is hidden while
                // the list has fewer than two entries.
                if (OldResList.Count <= 1)
                    return false;

                return _isOpenRecord;
            }
            set { _isOpenRecord = value; }
        }

        /// <summary>
        /// 进入窗口时弹出数据详情页面
        /// </summary>
        /// <param name="resInfo"></param>
        public static async void Show(object resInfo, int type = 1)
        {
            var item = new ResDetailViewModel();
            // The as cast passes null when resInfo is not a ResDto. After the data is loaded, the
            // first row is selected and the detail is refreshed from it.
            item.ResListViewModel.SetListData((resInfo as ResDto));
            item.ResListViewModel.SelectCurrentIndex(0);
            item.ResListViewModel.TryToUpdateDetail();

            switch (type)
            {
                case 1:
                    // Type 1 adds the item as a tab and activates it. The call is not awaited.
                    IoC.Get<ResDetailMainViewModel>().ShowItemAsync(item);
                    break;
                case 2:
                    // Type 2 places the item's content into the child named "DetailPanel" in the
                    // conductor's window. For any other type the item is built but never shown.
                    var window = IoC.Get<ResDetailMainViewModel>().GetView() as Window;
                    var main = window.FindChild<UIElement>("DetailPanel") as System.Windows.Controls.Panel;
                    item.ReplaceContent(main);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取子项集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetDetailInfoVmList<T>() where T : class
        {
            // Only ResDetailViewModel tabs are taken; tabs that are not a T are left out.
            return IoC.Get<ResDetailMainViewModel>().Items
                .OfType<ResDetailViewModel>()
                .Select(t => t as T)
                .Where(t => t != null)
                .ToList();
        }

        private string _key1;

        public string Key1
        {
            get { return _key1; }
            set { _key1 = value; }
        }
    }
}
