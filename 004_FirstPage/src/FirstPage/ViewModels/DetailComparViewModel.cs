/*
 * Shows the shared comparison cache as a checkable list and passes user actions on the checked
 * items to commands and dialogs held by CommonStaticProperty.Instance. When the view loads, it
 * uses the cache as its list and queues one task per item that reassigns that item's ImageUrl on
 * the UI dispatcher. Commands are created on first get and then reused from their backing fields.
 * Most actions work only on items whose IsChecked is set. Collect and download also require every
 * checked item to share one ImageUrl before mapping them to ResDto.
 */
using Caliburn.Micro;
using FirstPage.ViewModels;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace FirstPage.ViewModels
{
    public class DetailComparViewModel : Screen
    {
        /// <summary>
        /// Callback from the creator that receives the clicked image's URL; it is null-checked each
        /// time it is invoked.
        /// </summary>
        private Action<string> ToastAction;
        /// <summary>
        /// UI线程调度器
        /// </summary>
        private Dispatcher _mainDispatcher;

        public DetailComparViewModel(Action<string> action)
        {
            // Captured at construction so background tasks in DownloadImg can move property writes
            // back to the UI thread. Application.Current must exist when this view model is
            // created.
            _mainDispatcher = Application.Current.Dispatcher;
            ToastAction = action;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Runs before ComparLst is assigned. Both use the same shared cache, so the
            // reassignments queued here apply to the items the view binds to.
            DownloadImg(CommonStaticProperty.Instance.CompareCache.ToList());
            ComparLst = CommonStaticProperty.Instance.CompareCache;
        }
        /// <summary>
        /// 对比列表数据
        /// </summary>
        private ObservableCollection<ComparData> clctData;
        /// <summary>
        /// 对比列表数据
        /// </summary>
        public ObservableCollection<ComparData> ComparLst
        {
            get { return clctData; }
            set { Set(ref clctData, value); }
        }

        /// <summary>
        /// 图片下载
        /// </summary>
        /// <param name="homeRes"></param>
        public void DownloadImg(List<ComparData> homeRes)
        {
            // Each iteration captures its own item, so each queued lambda touches only that item.
            foreach (var item in homeRes)
            {
                //启动后台线程加快加载速度
                GlobalInfo._taskEx.StartNew(() =>
                {
                    _mainDispatcher.Invoke(() =>
                    {
                        // Assigns the property its own value on the UI thread, so whatever the
                        // setter does on assignment runs there rather than on the background task.
                        item.ImageUrl = item.ImageUrl;
                    });
                });
            }
        }

        private ComparData compar;
        /// <summary>
        /// 当前选中
        /// </summary>
        public ComparData CurrentCompar
        {
            get { return compar; }
            set { Set(ref compar, value); }
        }

        private RelayCommand clctCmd;
        public RelayCommand CollectCmd
        {
            get
            {
                if (clctCmd != null)
                    return clctCmd;
                // The first get builds the command bound to CollectionClick with null as the
                // second argument; later gets return that same instance.
                return clctCmd = new RelayCommand(new Action<object>(CollectionClick), null);
            }
        }

        /// <summary>
        /// 点击鼠标事件左键
        /// </summary>
        private RelayCommand mouseLeftCmd;
        public RelayCommand MouseLeftCmd
        {
            get
            {
                if (mouseLeftCmd != null)
                    return mouseLeftCmd;
                return mouseLeftCmd = new RelayCommand(new Action<object>(MouseLeftFunction), null);
            }
        }

        /// <summary>
        /// 全选图片命令
        /// </summary>
        private RelayCommand _checkAllCmd;
        public RelayCommand CheckAllCmd
        {
            get
            {
                if (_checkAllCmd != null)
                    return _checkAllCmd;
                return _checkAllCmd = new RelayCommand(args =>
                {
                    // Copies the current IsCheckAll value onto every item, so the binding must
                    // update IsCheckAll before this runs. For example, when IsCheckAll is false,
                    // every item ends up unchecked.
                    CoreUtil.ForEachEx(ComparLst, v =>
                    {
                        v.IsChecked = this.IsCheckAll;
                    });
                });
            }
        }
        /// <summary>
        /// 删除命令
        /// </summary>
        private RelayCommand removeCmd;
        public RelayCommand RemoveCmd
        {
            get
            {
                if (removeCmd != null)
                    return removeCmd;
                return removeCmd = new RelayCommand(new Action<object>(RemoveClick), null);
            }
        }
        public void DeleteItem(ComparData compar)
        {
            // Wraps one item in a list so it goes through the same shared delete command that
            // RemoveClick uses.
            CommonStaticProperty.Instance.DeleteComparCmd.Execute(new List<ComparData>() { compar });
        }
        /// <summary>
        /// 点赞命令
        /// </summary>
        private RelayCommand loveCmd;
        public RelayCommand LoveCmd
        {
            get
            {
                if (loveCmd != null)
                    return loveCmd;
                return loveCmd = new RelayCommand((_) =>
                {
                    // The checked list may be empty; it is passed on as is.
                    var r = ComparLst.Where(o => o.IsChecked).ToList();
                    CommonStaticProperty.Instance.LoveComparCmd.Execute(r);
                });
            }
        }

        private bool IschekAll = false;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsCheckAll
        {
            get { return IschekAll; }
            // Only stores and notifies; the items change only when CheckAllCmd applies the value.
            set { Set(ref IschekAll, value); }
        }

        /// <summary>
        /// 下载命令
        /// </summary>
        private RelayCommand _downloadCmd;
        public RelayCommand DownloadCmd
        {
            get
            {
                if (_downloadCmd != null)
                    return _downloadCmd;
                return _downloadCmd = new RelayCommand(args =>
                {
                    var d = ComparLst.Where(o => o.IsChecked).ToList();
                    // With nothing checked, the command returns without logging or showing
                    // anything.
                    if (!d.Any())
                        return;
                    // Each URL is compared with the first one. Checked URLs a, a, b fail this
                    // check, so the error is logged and no dialog opens.
                    if (!d.All(o => o.ImageUrl == d[0].ImageUrl))
                    {
                        GlobalInfo.Log.Error("所选图片不一致");
                        return;
                    }
                    var res = d.Select(o => new ResDto()
                    {
                        ImageUrl = o.ImageUrl,
                        LLIDAlias = o.IdAlias,
                        LLID = o.LLID,
                        ResType = o.DataType
                    }).ToList();
                    // More than one item selects 批量 and exactly one selects 单个; for example, two
                    // checked items give 批量.
                    CommonStaticProperty.Instance.ShowDownloadDialog(res, DownSourceEnum.比较图片, res.Count > 1 ? DownWayEnum.批量 : DownWayEnum.单个, DownChannelEnum.图片批量下载);

                });
            }
        }

        /// <summary>
        /// Declared async void, so exceptions from the web call or the dialog go to the
        /// synchronization context rather than to a caller.
        /// </summary>
        public async void ComparShare()
        {
            var selected = ComparLst.Where(o => o.IsChecked).Any();
            if (!selected)
            {
                GlobalInfo.Tip.ShowCenterTip("至少选择一张图片");
                return;
            }

            // Sizes the share dialog to a fixed 260 by 560 and makes it non-resizable.
            var dict = new Dictionary<string, object>();
            dict.Add("Width", 260);
            dict.Add("Height", 560);
            dict.Add("ResizeMode", System.Windows.ResizeMode.NoResize);

            WebResult<ComparShareResult> res = null;
            // The checked items' IdAlias values are joined with newlines into cids; for example, x
            // and y become "x", a newline, then "y".
            res = await GlobalInfo.Web.PostAsync<WebResult<ComparShareResult>>(RalriLia.Shared.Render.ResUrl.compareShare, new { cids = string.Join(Environment.NewLine, ComparLst.Where(c => c.IsChecked).Select(c=> c.IdAlias)) }, true);

            // A null or failed result is only logged; the share dialog opens only on success.
            if (res is null) GlobalInfo.Log.Error("获取对比分享数据失败");
            else if (!res.IsOk) GlobalInfo.Log.Error(res.msg);
            else
            {
                await GlobalInfo.WindowManager.ShowDialogAsync(new ShareViewModel(res.data), null, dict);
            }
        }

        /// <summary>
        /// 收藏选中图片
        /// </summary>
        private void CollectionClick(object args)
        {
            var d = ComparLst.Where(o => o.IsChecked).ToList();
            // There is no empty check here. For an empty list, All returns true without reading
            // d[0], and an empty list reaches CollectComparCmd.
            if (!d.All(o => o.ImageUrl == d[0].ImageUrl))
            {
                GlobalInfo.Log.Error("所选图片不一致");
                return;
            }
            var res = d.Select(o => new ResDto()
            {
                ImageUrl = o.ImageUrl,
                LLIDAlias = o.IdAlias,
                LLID = o.LLID,
                ResType = o.DataType
            }).ToList();
            CommonStaticProperty.Instance.CollectComparCmd.Execute(res);
        }

        /// <summary>
        /// 左键点击图片
        /// </summary>
        private void MouseLeftFunction(object args)
        {
            // The command parameter must be the clicked ComparData; any other value is ignored.
            var item = args as ComparData;
            if (item == null)
                return;
            ToastAction?.Invoke(item.ImageUrl);
        }

        /// <summary>
        /// 删除选中图片
        /// </summary>
        private void RemoveClick(object args)
        {
            // The checked list, which may be empty, goes to the same shared delete command that
            // DeleteItem uses.
            var r = ComparLst.Where(o => o.IsChecked).ToList();
            CommonStaticProperty.Instance.DeleteComparCmd.Execute(r);
        }
    }

}
