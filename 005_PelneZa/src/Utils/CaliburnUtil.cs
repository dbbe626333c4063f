using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa.Utils
{
    /// <summary>
    /// 对话框的设置保存与关闭
    /// </summary>
    public static partial class CaliburnUtil
    {
        /// <summary>
        /// 把一组键值以 JSON 存到程序配置的 key 项下（没有时添加），成功返回 true
        /// </summary>
        public static Task<bool> AddAndUpdate(string key, List<KeyValueModel<string, string>> parames)
        {
            try
            {
                SettingsHelper.UpdateSetting(key, JsonConvert.SerializeObject(parames.ToDictionary(p => p.Key, p => p.Value)));
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// 警告提示
        /// </summary>
        public const string Warning = "w";

        /// <summary>
        /// 最近注入了脚本对象的页面（页面脚本的回调在这里执行后续脚本）
        /// </summary>
        public static DotNetBrowser.Browser.IFrame ScriptFrame { get; set; }

        /// <summary>
        /// 把页面传来的 JSON 解析为 T
        /// </summary>
        public static Task<T> Get<T>(string json)
        {
            return Task.Run(() => JsonConvert.DeserializeObject<T>(json));
        }

        /// <summary>
        /// 在注入脚本对象的页面中执行脚本
        /// </summary>
        public static void ExecProcess(string script)
        {
            ScriptFrame?.ExecuteJavaScript(script);
        }

        /// <summary>
        /// 提示消息：警告显示在中央，其余显示在左下角
        /// </summary>
        public static void Msg(string message, string type)
        {
            if (type == Warning)
                GlobalInfo.Tip.ShowCenterTip(message);
            else
                GlobalInfo.Tip.ShowBottomLeftTip(message);
        }

        /// <summary>
        /// 关闭当前活动的窗口
        /// </summary>
        public static void TryClose()
        {
            Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)?.Close();
        }
    }
}
