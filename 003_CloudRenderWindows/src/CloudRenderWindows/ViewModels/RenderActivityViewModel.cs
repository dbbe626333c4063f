/*
 * View model for an activity window that offers a coupon claim. Receive posts a coupon request for
 * the fixed activity and coupon ids and, on success, switches the bound properties to show the
 * claimed state and expiry date. Close reports the dismissal to the server and then runs the
 * CloseAction supplied by the owner. Both paths first send a statistics event carrying the
 * activity and plc ids, which the constructor fixes for every request.
 */
using PelneZa;
using PelneZa.Utils;
using RalriLia.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 渲染分享活动V信
    /// </summary>
    public class RenderActivityViewModel : ScreenEx
    {
        #region const

        /// <summary>
        /// Set once by the constructor; sent with both statistics events and both server requests.
        /// </summary>
        readonly int activityId;

        /// <summary>
        /// Sent only with the coupon request in Receive.
        /// </summary>
        readonly int coupon_id;

        readonly int plcId;

        #endregion

        /// <summary>
        /// Supplied by the code that opens the window; if it is null, Close only does the
        /// reporting.
        /// </summary>
        private Action closeAction;

        /// <summary>
        /// Placeholder label shown until a successful claim replaces it with the claimed text.
        /// </summary>
        private string _ActivityUrl = "敬请期待";
        private bool _IsShowBtn = true;
        private string _Date;
        private bool _IsShowDate;
        private RelayCommand _CloseCmd;

        /// <summary>
        /// 领取状态 1 空闲 2 领取中
        /// </summary>
        private int receiveState = 1;

        /// <summary>
        /// 不可领
        /// </summary>
        public string ActivityUrl
        {
            get { return _ActivityUrl; }
            set
            {
                Set(ref _ActivityUrl, value);
            }
        }

        /// <summary>
        /// 是否显示按钮
        /// </summary>
        public bool IsShowBtn
        {
            get { return _IsShowBtn; }
            set
            {
                Set(ref _IsShowBtn, value);
            }
        }

        /// <summary>
        /// 可领的用户的有效期
        /// </summary>
        public string Date
        {
            get { return _Date; }
            set
            {
                Set(ref _Date, value);
            }
        }

        /// <summary>
        /// 是否显示领取的那一块
        /// </summary>
        public bool IsShowDate
        {
            get { return _IsShowDate; }
            set
            {
                Set(ref _IsShowDate, value);
            }
        }


        /// <summary>
        /// Created on first access and reused; with no can-execute predicate the command is always
        /// enabled.
        /// </summary>
        public RelayCommand CloseCmd { get => _CloseCmd ?? (_CloseCmd = new RelayCommand(b => Close(), null)); }

        /// <summary>
        /// 关闭窗口的操作调用方法
        /// </summary>
        public Action CloseAction { get => closeAction; set => closeAction = value; }

        /// <summary>
        /// 关闭
        /// </summary>
        public async void Close()
        {
            StatisticsHelper.Report(16, JsonHelper.JsonSerializer(new
            {
                page = "RenderActivity",
                user_id = GlobalInfo.UserInfo?.UserId,
                activity_id = activityId,
                plc_id = plcId,
                action = "Close"
            }));

            // Awaited before CloseAction, so the window stays open until the report request
            // completes; if the request throws, CloseAction is not reached.
            await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.ReportActivity, new
            {
                activity_id = activityId
            }, true);

            CloseAction?.Invoke();
        }

        /// <summary>
        /// 领取
        /// </summary>
        public async void Receive()
        {
            try
            {
                // Guards against repeated clicks: while a claim request is in flight (state 2),
                // further calls return at once, and every exit below puts the state back to 1 so a
                // later attempt can run.
                if (receiveState != 1)
                {
                    return;
                }
                receiveState = 2;

                StatisticsHelper.Report(16, JsonHelper.JsonSerializer(new
                {
                    page = "RenderActivity",
                    user_id = GlobalInfo.UserInfo?.UserId,
                    activity_id = activityId,
                    plc_id = plcId,
                    action = "Receive"
                }));

                var ret = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.DistributeCoupon, new
                {
                    activity_id = activityId,
                    coupon_id = coupon_id
                }, true);

                // A null result is treated as a silent failure: no tip is shown, and claiming is
                // simply enabled again.
                if (ret == null)
                {
                    receiveState = 1;
                    return;
                }

                if (ret.IsOk)
                {
                    ActivityUrl = "已领取";
                    IsShowBtn = false;
                    IsShowDate = true;
                    // The response data is parsed again as a JSON object; expire_time is read as
                    // an integer Unix time through TimeHelper and shown as a date only.
                    var jobj = (JObject)JsonConvert.DeserializeObject(ret.data.ToString());
                    Date = TimeHelper.FromUnixTime(Convert.ToInt64(jobj["expire_time"].ToString())).ToString("yyyy-MM-dd");
                    receiveState = 1;
                    return;
                }
                else
                {
                    receiveState = 1;
                    // A refusal from the server shows the server's own message and leaves the
                    // labels unchanged.
                    GlobalInfo.Tip.ShowCenterTip(ret.msg);
                    return;
                }
            }
            catch (Exception)
            {
                // Any exception only enables claiming again and shows nothing. This includes a
                // failure to parse expire_time after the labels have already switched.
                receiveState = 1;
            }
        }

        public RenderActivityViewModel(int activityId, int coupon_id, int plcId)
        {
            this.activityId = activityId;
            this.coupon_id = coupon_id;
            this.plcId = plcId;
        }

        /// <summary>
        /// Adds nothing beyond the base behavior.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
    }
}
