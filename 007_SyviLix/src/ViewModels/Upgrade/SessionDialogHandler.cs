using PelneZa.Models.Api;
using System.Collections.Generic;

namespace SyviLix.ViewModels.Upgrade
{
    /// <summary>
    /// 新版本已安装后的会话：推送的强制升级直接重启，否则由会话内容（<see cref="NewVersionViewModel"/>）询问是否重启
    /// </summary>
    public class SessionDialogHandler
    {
        public bool? Handle(DialogSession session, IDictionary<string, object> parameters)
        {
            var result = (FrameworkData)parameters["result"];
            bool? confirmed = (bool)parameters["push"]
                ? true
                : ((NewVersionViewModel)session.Content).ShowMessageAsync("新版本可用", "版本" + result.version_name + "已安装，重启后生效，现在重启吗？", "", "重启").GetAwaiter().GetResult();
            if (confirmed == true)
            {
                Process.RestartApp();
            }
            return confirmed;
        }
    }
}
