/*
 * Backs a paged picker of library footage. When the view loads, it fetches the first page of 20
 * items from the panorama API, and scrolling near the bottom fetches the next page, appending to
 * the bound collection. The private isLoading flag is false while a request runs, so scroll events
 * cannot start overlapping loads. Page advances only after a successful page. Items toggle their
 * own selection and can be deleted on the server, which also removes them locally. The screen
 * closes with true on Confirm or false on Canel.
 */
using Caliburn.Micro;
using PelneZa;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Panorama.ViewModels
{
    public class FootageLibViewModel : Screen
    {
        /// <summary>
        /// 用于分页加载数据
        /// </summary>
        private int Page;

        /// <summary>
        /// 用于处理数据的加载
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// 用于处理无数据状态
        /// </summary>
        private bool _Indeterminate;

        public bool Indeterminate
        {
            get { return _Indeterminate; }
            set { Set(ref _Indeterminate, value, nameof(Indeterminate)); }
        }

        private ObservableCollection<Footage> _FootageCollections;
        public ObservableCollection<Footage> FootageCollections
        {
            get { return _FootageCollections; }
            set { Set(ref _FootageCollections, value, nameof(FootageCollections)); }
        }

        public FootageLibViewModel()
        {
            // Paging starts at 1; LoadedData uses this to tell a failed first load from a failed
            // later one.
            Page = 1;
            _Indeterminate = true;
            _FootageCollections = new ObservableCollection<Footage>();
            DisplayName = "素材库";
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            LoadedData();
        }

        /// <summary>
        /// 素材库数据
        /// </summary>
        public async void LoadedData()
        {
            // Cleared for the duration of the request so PanoramaListBoxScroll ignores scrolling
            // until this load ends; it also starts false, so no scroll load can run before the
            // first load finishes.
            isLoading = false;
            Indeterminate = true;
            WebResult<List<Footage>> dts = await Implements.GetAPI().PanoramaLibrary(Page, 20);
            // A null result on the first page leaves nothing to show, so the screen asks to close
            // with false and returns without resetting the loading flags; on later pages a null
            // result falls to the else branch and only shows the message.
            if (dts == null && Page == 1)
            {
                MessageBox.Show("素材库加载失败，请稍后重试!", GlobalInfo.MainWindow?.Title, MessageBoxButton.OK);
                _ = TryCloseAsync(false);
                return;
            }
            if (dts != null && dts.status == 1)
            { 
                // 增量式 页面
                await Task.Run(() =>
                {
                    // Items are enumerated on a worker thread, but each Add is marshalled to the
                    // UI dispatcher because the collection is bound to the view.
                    foreach (Footage z in dts.data)
                        Application.Current.Dispatcher.Invoke(() => FootageCollections.Add(z));
                });
                // Only a successful page advances the counter, so after a failure the next scroll
                // retries the same page.
                Page++;
            }
            else
            {
                MessageBox.Show("素材库加载失败，请稍后重试!", GlobalInfo.MainWindow?.Title, MessageBoxButton.OK);
            }
            // Re-enables scroll-triggered loading and hides the progress indicator, whether or not
            // the page succeeded.
            isLoading = true;
            Indeterminate = false;
        }

        /// <summary>
        /// 选择当前素材
        /// </summary>
        /// <param name="f"></param>
        public void FootageClick(Footage f)
        {
            if (f == null)
                return;
            // Selection lives on the item itself; the view model keeps no separate list of
            // selected footage.
            f.Selected = !f.Selected;
        }

        /// <summary>
        /// 删除素材
        /// </summary>
        /// <param name="f"></param>
        public async void RemoveFootage(Footage f)
        {
            if (f == null)
                return;
            // The item leaves the local collection only after the server answers with status 1;
            // otherwise the server's message or a network notice is shown and the list is
            // unchanged.
            WebResult r = await Implements.GetAPI().DeletePanoramaLibrary(f.Id);
            if (r != null)
            {
                if (r.status == 1)
                { 
                    FootageCollections.Remove(f);
                }
                else
                {
                    MessageBox.Show(r.msg, GlobalInfo.MainWindow?.Title, MessageBoxButton.OK);
                }
            }
            else
            {
                MessageBox.Show("网络不稳定，请刷新后重试!", GlobalInfo.MainWindow?.Title, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// 取消选择
        /// </summary>
        public void Canel()
        {
            TryCloseAsync(false);
        }

        /// <summary>
        /// 确定选择
        /// </summary>
        public void Confirm()
        {
            // Closes with true, while Canel closes with false, so the caller can tell the two
            // apart.
            TryCloseAsync(true);
        }

        /// <summary>
        /// Listbox 滚动显示
        /// </summary>
        public void PanoramaListBoxScroll(ScrollChangedEventArgs e)
        {
            // Scrolling upward never triggers a load.
            if (e.VerticalChange < 0)
                return;
            if (!isLoading)
                return;
            // Distance in pixels from the bottom within which the next page is fetched.
            int top = 100;
            double height = ((ScrollViewer)e.OriginalSource).ScrollableHeight;
            double diff = ((ScrollViewer)e.OriginalSource).VerticalOffset + top;
            double remain = ((ScrollViewer)e.OriginalSource).ScrollableHeight - ((ScrollViewer)e.OriginalSource).VerticalOffset;
            // A ScrollableHeight of 0 means the content fits without scrolling, so nothing is
            // fetched here.
            if (height == 0)
                return;
            // With ScrollableHeight 1000, offset 950 gives remain 50 and diff 1050, so it loads;
            // offset 960 gives remain 40 and also loads. Loads fire anywhere within 100 pixels
            // of the bottom.
            if (remain > top)
                return;
            // Equivalent to remain being at most top, so this holds whenever the previous check
            // passed.
            if (diff >= height)
            {
                LoadedData();
            }
        }
    }
}
