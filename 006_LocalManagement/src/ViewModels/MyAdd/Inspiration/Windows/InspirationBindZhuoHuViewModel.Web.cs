/*
 * Builds the address of a web page and a script object tied to this view model, and runs the flow
 * that decides whether to ask the user to bind. Show stops early when the cached user flag or a
 * local config element stored under the related game id marks the user as bound. Otherwise it asks
 * the API, stores a positive answer as an XElement under that id, and opens a fixed-size modal
 * dialog only when the user is still unbound. After the dialog closes it checks the flag again
 * and, if still unbound, switches the root view to the Inspiration item. BindQqResult maps a JSON
 * reply with code, msg and data fields.
 */
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Xml.Linq;
using LocalManagement.ViewModels.V2;
using LocalManagement.Apis.MyAdd;

namespace LocalManagement.ViewModels.MyAdd.Inspiration.Windows
{
    public partial class InspirationBindZhuoHuViewModel : ScreenEx
    {
        string _WebUrl = null;

        public string WebUrl
        {
            get => _WebUrl;
            set => this.Set(ref _WebUrl, value);
        }

        object _CallScript;

        public object CallScript
        {
            get => _CallScript;
            set => this.Set(ref _CallScript, value);
        }

        public void LoadScriptObj()
        {
            // The path segment is URL-encoded with Encoding.Unicode, meaning UTF-16 rather than
            // UTF-8, before it is joined to the base address.
            WebUrl = HttpRequestClient.UrlJoin(ApiAddress.ZhuoHu, HttpUtility.UrlEncode("poki-panel", Encoding.Unicode));
            // The script object is given this instance, so it can reach this view model.
            CallScript = new InspirationBindZhuoHuScript(this);
        }

        public static async Task Show()
        {
            if (GlobalCache.UserInfo.IsBindZhuoHu)
            {
                return;
            }

            string gameId = (string)GlobalCache.GetCacheKey(DataType.Config, "relatedGame", true);
            // Any non-null element stored under the game id counts as bound, and the API is then
            // not called.
            var ret = await GlobalCache.LocalPluginConfig.GetElementAsync(gameId);
            if (ret != null)
            {
                GlobalCache.UserInfo.IsBindZhuoHu = true;
                return;
            }

            var isBind = await LocalManagement.Apis.MyAdd.MyAddApi.GetInspirationApi().CheckBindAsync();
            GlobalCache.UserInfo.IsBindZhuoHu = isBind;
            if (isBind)
            {
                // Storing the positive answer lets later calls stop at the local config check.
                GlobalCache.LocalPluginConfig.SetElement(new XElement(gameId, true));
                return;
            }

            await Task.Delay(800);

            // 显示窗口
            var option = new Dictionary<string, object>()
            {
                {"Width", 343 },
                {"Height", 463 } ,
                { "ResizeMode",ResizeMode.NoResize }
            };
            var vm = new InspirationBindZhuoHuViewModel();
            await IoC.Get<IWindowManager>().ShowDialogAsync(vm, null, option);

            await Task.Delay(1000);

            // The flag is read again because it may have been set while the dialog was open.
            if (GlobalCache.UserInfo.IsBindZhuoHu)
            {
                GlobalCache.LocalPluginConfig.SetElement(new XElement(gameId, true));
                return;
            }

            var panel = GlobalCache.GetRootViewModel();
            if (panel != null)
            {
                panel.SetSelectedItem(DataType.Inspiration);
            }
        }
    }

    /// <summary>
    /// 绑定的返回结果
    /// </summary>
    public class BindQqResult
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
