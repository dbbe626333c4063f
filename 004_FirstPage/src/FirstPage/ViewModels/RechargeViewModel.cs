/*
 * Backs a recharge dialog. Once its view loads, it builds a recharge API address from the recharge
 * and page types. It then exchanges the current user token for a login token through NoPwdLogin
 * and publishes the result as Url, alongside a browser rectangle and script. ToBrowser later
 * reuses Url, Width and Height to open the same page in a separate browser dialog, then closes
 * this one. Properties notify bound views through Set.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using PelneZa.Extensions;
using System.Windows;
using System.Threading.Tasks;

// 充值窗口

namespace FirstPage.ViewModels
{
    /// <summary>
    /// 充值弹窗视图模型
    /// </summary>
    public class RechargeViewModel :  ScreenEx
    {
        /// <summary>
        /// 充值类型
        /// </summary>
        private RechargeTypeEnum rechargeType;
        /// <summary>
        /// 窗体类型
        /// </summary>
        private RechargePageEnum pageType;
        /// <summary>
        /// 窗口宽度
        /// </summary>
        private int width;
        /// <summary>
        /// 窗口高度
        /// </summary>
        private int height;
        /// <summary>
        /// 窗口区域
        /// </summary>
        private Rect winRect;
        /// <summary>
        /// 脚本
        /// </summary>
        private object script;
        /// <summary>
        /// Url地址
        /// </summary>
        private string url;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rechargeType">充值类型</param>
        /// <param name="type">窗体类型</param>
        public RechargeViewModel(RechargeTypeEnum rechargeType,RechargePageEnum type)
        {
            // Both values are read only in OnViewLoaded, so they fix the address requested when
            // the view appears.
            this.rechargeType = rechargeType;
            this.pageType = type;
        }

        /// <summary>
        /// 视图加载完成之后触发
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            //浏览器窗体相关
            this.WinRect = new Rect(0, 0, this.Width, this.Height);
            // The rectangle above takes Width and Height as they are at load time, and later
            // changes to them do not resize it.
            this.Script = new RefAccountScript();
            //进行充值链接请求
            var apiUrl = $"{ApiAddress.Service}{this.rechargeType.ToString()}{ApiAddress.Recharge}?type={(int)this.pageType}&pid=0&deid=0&setmealID=0&iscancel=false";
            // Pairs the token name with the current user token in name=value form, then
            // Base64-encodes its UTF-8 bytes as the token argument for NoPwdLogin.
            var jsStr = $"{ApiAddress.TokenName}={GlobalInfo.UserToken}";
            var encode = Encoding.UTF8.GetBytes(jsStr).ToBase64();
            // Url becomes an empty string when the quick-login request fails, because NoPwdLogin
            // catches the exception.
            this.Url = NoPwdLogin(apiUrl, encode);
        }

        /// <summary>
        /// 免密钥登录获取
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public string NoPwdLogin(string url,string token)
        {
            string noPwdToken;
            try
            {
                // Builds a Bearer authorization value. Both it and the encoded token go into one
                // JSON dictionary, which is itself Base64-encoded as the request body.
                var re = ApiAddress.RealTokenName + "=Bearer " + GlobalInfo.UserToken;
                var s = JsonConvert.SerializeObject(new Dictionary<string, string> { { ApiAddress.TokenName, token }, { ApiAddress.RealTokenName, re } });
                s = s.Base64();
                // .Result blocks the calling thread until the post completes, and an exception
                // from the request is caught below.
                var cs = RequestHelper.ApiPostResultAsync(ApiAddress.User, ApiAddress.QuickLogin, s, ApiAddress.WebUrl, url).Result;
                // Maps the response to the URL-safe Base64 alphabet, so a+b/c becomes a-b_c, and
                // removes every ApiAddress.EqualSign occurrence.
                cs = cs.Replace("+", "-").Replace("/", "_").Replace(ApiAddress.EqualSign, "");

                noPwdToken = cs;
            }
            catch (Exception)
            {
                // Any failure yields an empty string instead of propagating.
                noPwdToken = "";
            }

            return noPwdToken;
        }

        /// <summary>
        /// 窗口宽度
        /// </summary>
        public int Width
        {
            get { return this.width; }
            // Set stores the value and raises a property-change notification when it differs from
            // the old one.
            set { this.Set(ref width, value); }
        }
        /// <summary>
        /// 窗口高度
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.Set(ref height, value); }
        }
        /// <summary>
        /// 窗口区域
        /// </summary>
        public Rect WinRect
        {
            get { return this.winRect; }
            set { this.Set(ref winRect, value); }
        }
        /// <summary>
        /// 脚本
        /// </summary>
        public object Script
        {
            get { return this.script; }
            set { this.Set(ref script, value); }
        }
        /// <summary>
        /// Url地址
        /// </summary>
        public string Url
        {
            get { return this.url; }
            set { this.Set(ref url, value); }
        }
        /// <summary>
        /// 前往浏览器窗口取消订单
        /// </summary>
        public async void ToBrowser()
        {
            try
            {
                var task = Task.Factory.StartNew(()=> {
                    // Pauses 100 ms on a thread-pool task before the browser opens, leaving the
                    // calling thread free during the wait.
                    int dealy = 100;
                    Task.Delay(dealy).Wait();
                });
                await task;

                // Resolves the browser service from the IoC container and opens Url with a fresh
                // script object, in a dialog 40 units taller than Height.
                Caliburn.Micro.IoC.Get<IBrowserService>().OpenWithDialog("", this.Url, this.Width, this.Height + 40, new RefAccountScript());
                // Closing is requested only after the browser dialog has been opened, and the
                // returned task is not awaited.
                this.TryCloseAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
