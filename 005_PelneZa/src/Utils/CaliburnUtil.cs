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
        /// 关闭当前活动的窗口
        /// </summary>
        public static void TryClose()
        {
            Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)?.Close();
        }
    }
}
