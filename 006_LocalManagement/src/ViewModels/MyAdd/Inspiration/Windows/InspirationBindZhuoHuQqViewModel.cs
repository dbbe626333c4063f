/*
 * Opens a fixed-size modal dialog that loads a given URL and exposes a script object whose
 * callback reports the binding result. Show builds the dialog view model on the UI dispatcher.
 * LoadScriptObj then publishes the URL and a BindQqScript tied to both this dialog and its parent
 * window. When BindZhuoHuCallback runs, it shows a tip and closes both windows whatever the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    public class InspirationBindZhuoHuQqViewModel : ScreenEx
    {
        /// <summary>
        /// Parent window, passed on to BindQqScript so the callback can close it together with this
        /// dialog.
        /// </summary>
        private readonly InspirationBindZhuoHuViewModel _mainVm;
        private readonly string url;

        public InspirationBindZhuoHuQqViewModel(InspirationBindZhuoHuViewModel mainVm,string url)
        {
            _mainVm = mainVm;
            this.url = url;
            DisplayName = "inspiration-zhuohu-bind";
        }

        private string _webUrl;
        public string WebUrl
        {
            get => _webUrl;
            set => Set(ref _webUrl, value);
        }



       /// <summary>
       /// Typed as object and set only by LoadScriptObj, always to a BindQqScript.
       /// </summary>
       private object _callScript;
        public object CallScript
        {
            get => _callScript;
            set => Set(ref _callScript, value);
        }

        /// <summary>
        /// WebUrl is filled from the constructor URL only here, so it stays null until this method
        /// runs.
        /// </summary>
        public void LoadScriptObj()
        {
            WebUrl = url;
            CallScript = new BindQqScript(_mainVm, this);
        }

        public static async void Show(InspirationBindZhuoHuViewModel mainVm,string url)
        {
            await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                //打开窗体
                var wm = IoC.Get<IWindowManager>();

                await wm.ShowDialogAsync(new InspirationBindZhuoHuQqViewModel(mainVm, url), null,new Dictionary<string,object>()
                {
                    ["Width"] = 520,
                    ["Height"] = 810,
                    ["ResizeMode"] = System.Windows.ResizeMode.NoResize
                });
            });
        }
    }

    public partial class BindQqScript
    {
        private readonly InspirationBindZhuoHuViewModel _mainVm;
        private readonly InspirationBindZhuoHuQqViewModel _vm;

        public BindQqScript(InspirationBindZhuoHuViewModel mainVm, InspirationBindZhuoHuQqViewModel vm)
        {
            _mainVm = mainVm;
            _vm = vm;
        }

        /// <summary>
        /// A null parse result or any Code other than 1 shows the fixed failure tip, while Code 1
        /// shows the returned Message. Every branch closes both the parent window and this dialog.
        /// </summary>
        public void BindZhuoHuCallback(string json)
        {
            var data = JsonHelper.JsonDeserialize<BindQqResult>(json);
            if (null == data)
            {
                GlobalInfo.Tip.ShowCenterTip("绑定失败");
                _mainVm.TryCloseAsync();
                _vm.TryCloseAsync();
            } else if (data.Code == 1)
            {
                GlobalInfo.Tip.ShowCenterTip(data.Message);
                _mainVm.TryCloseAsync();
                _vm.TryCloseAsync();
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip("绑定失败");
                _mainVm.TryCloseAsync();
                _vm.TryCloseAsync();
            }

        }
    }
}
