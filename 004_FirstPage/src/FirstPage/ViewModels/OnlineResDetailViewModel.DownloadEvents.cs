/*
 * Reacts to download progress and state events by moving each update onto downloadScheduler, where
 * it writes the shared DetailDownloadVM: state codes, progress text, speed and width. It also
 * opens a full-size image window on double-click, steps the selected image through ImageItems,
 * copies the selected upload's id into OnlineResDetailInfo on the UI dispatcher, and reloads the
 * detail before the download panel when the template view changes.
 */
using Caliburn.Micro;
using DownloadManagement;
using PelneZa;
using PelneZa.Extensions;
using PelneZa.Models;
using PelneZa.Models.DataBase;
using FirstPage.Model;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PelneZa.Utils;
using PelneZa.Views.ImagePanel;
using System.Net.Http;
using PelneZa.Views;
using System.Threading;
using System.Windows.Threading;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Screen
    {
        /// <summary>
        /// Both download handlers queue their view-model writes to this scheduler;
        /// TaskScheduler.Default runs them on the thread pool unless the field is replaced.
        /// </summary>
        private TaskScheduler downloadScheduler = TaskScheduler.Default;
        private RelayCommand doubleClickCmd;
        private int itemIndex;


        private void DownloadOperation_OnDownloadLog(int flag_id, string msg)
        {

        }

        private void DownloadOperation_OnDownloadStateUpdated(int flag_id, DownloadManagement.State state)
        {
            // resType is cast to DownLoadState later; it stays -1 for any state other than
            // default, Parse or Error, so Error yields 4.
            int resType = -1;
            bool isStartDownload = false;
            // The default state and Parse both map to code 1, but only Parse marks the download as
            // started.
            if (state == default(DownloadManagement.State))
            {
                resType = 1;
            }
            else if (state == DownloadManagement.State.Parse)
            {
                resType = 1;
                isStartDownload = true;
            }
            else if (state == DownloadManagement.State.Error)
            {
                resType = 4;
            }

            // Runs on the scheduler held in downloadScheduler, so the view-model updates happen wherever
            // that scheduler executes rather than on the event's thread. The state object passed
            // in is not read by the delegate.
            Task.Factory.StartNew(state2 =>
            {
                this.DetailDownloadVM.isNeedUpdateProgress = true;
                // The numeric code is cast straight to DownLoadState, so these codes must match
                // that enum's numbering.
                DetailDownloadVM.DownState = (DownLoadState)resType;
                DetailDownloadVM.IsStartDownload = isStartDownload;
            }, new { flag_id, resType, isStartDownload }, CancellationToken.None, TaskCreationOptions.None, downloadScheduler);
        }

        private void DownloadOperation_OnDownloadUpdated(int flag, float progress, string display, float speed)
        {

            Task.Factory.StartNew(state2 =>
            {
                // Every progress event clears the started flag and forces Downloading, overriding
                // what the state handler last set.
                DetailDownloadVM.IsStartDownload = false;
                DetailDownloadVM.DownState = DownLoadState.Downloading;
                DetailDownloadVM.ProgressText = display;
                // Speed is scaled by 1024 and shown with two decimals, so 0.5 becomes "512.00
                // KB/s".
                DetailDownloadVM.SpeedText = $"{speed * 1024:f2} KB/s";

                DetailDownloadVM.ProgressWidth = progress;
                DetailDownloadVM.isNeedUpdateProgress = true;
            }, new { flag, progress, display, speed }, CancellationToken.None, TaskCreationOptions.None, downloadScheduler);
        }

        private bool Filter(ResDto arg)
        {
            // Matches a ResDto by Id, while the other overload matches an LLRes by LLID.
            return arg.Id == OnlineResDetailInfo.Id;
        }
        private bool Filter(LLRes arg)
        {
            return arg.LLID == OnlineResDetailInfo.LLID;
        }
        private Task OnLLIDChange()
        {
            return Task.Run(() =>
            {
                // With no selected image nothing changes; otherwise the Id write is marshalled to
                // the UI dispatcher, and Invoke blocks the pool thread until it finishes.
                if (SelImageItem == null) return;
                var uploadDto = SelImageItem.uploadDto;
                Application.Current.Dispatcher.Invoke(delegate
                {
                    OnlineResDetailInfo.Id = uploadDto.id;
                });

            });
        }

        public RelayCommand DoubleClickCmd
        {
            // Created on first read and reused afterwards.
            get => doubleClickCmd ?? (doubleClickCmd = new RelayCommand(Setection));

        }
        public int ItemIndex
        {
            get { return itemIndex; }
            // Caliburn's Set stores the value and raises property-change notification.
            set { Set(ref itemIndex, value); }
        }

        private void Setection(object obj)
        {
            // Opens a non-modal window, centred on screen, for the current LLID as text.
            Window w = new ShowMaxImageView(this.OnlineResDetailInfo.LLID.ToString());
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen; w.Show();
        }

        private void NextItemAction(object obj)
        {
            // Moves the selection one position forward in ImageItems; PreItemAction moves it one
            // back.
            int index = ImageItems.IndexOf(SelImageItem);
            SelImageItem = ImageItems[index + 1];
        }


        private void PreItemAction(object obj)
        {
            int index = ImageItems.IndexOf(SelImageItem);
            SelImageItem = ImageItems[index - 1];
        }

        /// <summary>
        /// Reloads the detail from the template's link, then the download panel (its tags and record).
        /// </summary>
        private async Task OnTemplateViewChangeAndReloadTags(string s)
        {
            // The detail is awaited first so the panel initialises from refreshed data; a null
            // panel is skipped.
            await RefDetail(s);
            DetailDownloadVM?.InitData();
        }

        private async void OnTemplateViewChange(string s)
        {
            // async void wrapper so callers expecting a void handler can trigger the reload.
            await OnTemplateViewChangeAndReloadTags(s);
        }
    }
}
