/*
 * View model for a dialog that sets a timeout on one or more render tasks and picks a download
 * file type option. The constructor stores comma-separated task ids, a type code that picks the
 * backend, and a starting timeout. When the view loads, InitData checks one of two options to
 * match the stored file type. The confirm command checks that the timeout is between 1 and 48 and
 * sends one request per id. After each successful request it updates the matching task row. It
 * then saves the chosen file type to settings and memory and closes the dialog.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using CloudRenderWindows.Model;
using RalriLia.Shared;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Properties;
using CloudRenderWindows.Properties;

namespace CloudRenderWindows.ViewModels
{
    public class RenderSettingViewModel : ScreenEx
    {
        private string _ids;
        /// <summary>
        /// A value of 1 sends updates to the Render3x endpoint and Render3xViewModel rows. Any
        /// other value uses the RenderUrl endpoint and Render1ViewModel rows.
        /// </summary>
        private int _type;
        private int _isBusy;
        public RenderSettingViewModel(string ids,int t,int time)
        {
            this._ids = "";
            this._ids = ids;
            this._type = t;

            // A time of 0 means no value was given, so the dialog starts at 48, the highest value
            // the confirm handler accepts. Any other value is shown as given, even if out of
            // range, and is only rejected on confirm.
            if (time == 0)
            {
                TimeOut = 48;
                return;
            }
            TimeOut = time;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            this.InitData();
        }
        /// <summary>
        /// Nothing is awaited here, so the method runs to the end at once. Exactly one option gets
        /// checked: a stored type of 2 checks IsCheckNORMENO, and any other value checks
        /// IsCheckMax.
        /// </summary>
        public async void InitData()
        {
            if (RenderSettingInfo.Render3xSaveDownloadFileType == 2)
            {
                this.IsCheckNORMENO=true;
            }
            else
            {
                this.IsCheckMax = true;
            }
        }

        private RelayCommand _SureCmd;
        /// <summary>
        /// The command is created the first time it is read and then reused.
        /// </summary>
        public RelayCommand SureCmd => _SureCmd ?? (_SureCmd = new RelayCommand(SureCmdHandler));
        public int TimeOut
        {
            get { return _TimeOut; }
            set
            {
                this.Set(ref _TimeOut, value);
            }
        }

        public bool IsCheckNORMENO
        {
            get { return _IsCheckNORMENO; }
            set
            {
                this.Set(ref _IsCheckNORMENO, value);
            }
        }
        public bool IsCheckMax
        {
            get { return _IsCheckMax; }
            set
            {
                this.Set(ref _IsCheckMax, value);
            }
        }
        private int _TimeOut;
        private bool _IsCheckNORMENO;
        private bool _IsCheckMax;
        private async void SureCmdHandler(object obj)
        {
            // On an out-of-range value nothing is sent, the file type is not saved, and the dialog
            // stays open.
            if (TimeOut < 1 || TimeOut > 48)
            {
                GlobalInfo.Tip.ShowCenterTip("TimeOut must be between 1 and 48.");
                return;
            }

            this._isBusy = 1;

            if (!string.IsNullOrEmpty(this._ids))
            {
                if (_type == 1)
                {
                    // _ids is a comma-separated list of the rows' task ids (submit_id gives TaskId).
                    // Each id is parsed as Int64 and sent in its own request.
                    string[] ss = this._ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in ss)
                    {
                        var data = new { appcode = Settings.Default.appcode, timeout = this.TimeOut, ids = s };
                        // Ids with no matching row in the Render3x list are skipped before any
                        // request is sent.
                        Render3xRow row = Render3xViewModel.Instance.TaskInfos
                            .FirstOrDefault(o => o.TaskInfo.TaskId == Convert.ToInt64(s));
                        if (row == null)
                        {
                            continue;
                        }
                        // Only the presence of a line is checked: its Suffix and Bucket must match
                        // the task's OssDomain and OssBucket, or the id is skipped.
                        BucketPortInfo line = Render3xViewModel.Instance.LineInfo.Values
                            .FirstOrDefault(o => o != null && o.Suffix == row.TaskInfo.OssDomain && o.Bucket == row.TaskInfo.OssBucket);
                        if (line == null)
                        {
                            continue;
                        }
                        // Requests run one after another, each awaited. A row's OverTime changes
                        // only when ApiResult is true, so a failed call leaves the row as it was.
                        var result = await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.SetRenderTimeOutUrl, data, HttpMethod.Post);
                        if (result != null && result.ApiResult)
                        {
                            row.TaskInfo.OverTime = this.TimeOut;
                        }
                    }
                }
                else
                {
                    // This branch sends the request for every id before looking up a row. An id
                    // with no row in the Render1 list is still updated on the server, but nothing
                    // changes locally.
                    string[] ss = this._ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in ss)
                    {
                        var result = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.SetTimeOutUrl, new Dictionary<string, object>()
                        {
                            {"appcode",Settings.Default.appcode},
                            { "timeout", this.TimeOut },
                            { "ids", s },
                            { "useryk", 1}
                        }, false);
                        if (result != null && result.IsOk)
                        {
                            var render1Row = Render1ViewModel.Instance.TaskInfos.FirstOrDefault(o => o.TaskInfo.TaskID == Convert.ToInt64(s));
                            if (render1Row != null)
                            {
                                render1Row.TaskInfo.OverTime = this.TimeOut;
                            }
                        }
                    }
                }
            }

            // 2 stands for IsCheckNORMENO and 1 for IsCheckMax, the same codes InitData reads
            // back. The value goes to both the stored XML and the in-memory setting.
            int fileType;
            if (this.IsCheckNORMENO)
            {
                fileType = 2;
            }
            else
            {
                fileType = 1;
            }
            // For example, choosing IsCheckNORMENO gives <RenderSetting
            // Render3xSaveDownloadFileType="2" />, which replaces the whole stored RenderSetting
            // value.
            var xml = new XElement("RenderSetting",
                new XAttribute("Render3xSaveDownloadFileType", fileType));
            CloudRenderWindows.Properties.Settings.Default.RenderSetting = xml;
            CloudRenderWindows.Properties.Settings.Default.Save();
            // Updating the in-memory value lets the next InitData show this choice without reading
            // the settings again.
            RenderSettingInfo.Render3xSaveDownloadFileType = fileType;

            // The dialog closes and the file type is saved even when _ids is empty or some
            // requests failed or were skipped.
            await this.TryCloseAsync();
            this._isBusy = 0;
        }
    }
}
