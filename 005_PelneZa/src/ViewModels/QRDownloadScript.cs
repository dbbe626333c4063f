/*
 * Parses a JSON string from the page into a WebResult of ResDto items. When there are items, it
 * downloads them through the held ChargeDownloadViewModel and then calls back into the page's
 * script; otherwise it shows a warning.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelneZa.Models;
using PelneZa.Utils;

namespace PelneZa.ViewModels
{
    /** 桥接脚本:供 JS 调用 */
    public class QRDownloadScript
    {
        private ChargeDownloadViewModel vm;

        public ChargeDownloadViewModel ViewModel { get => vm; set => vm = value; }

        public QRDownloadScript(ChargeDownloadViewModel viewModel)
        {
            vm = viewModel;
        }

        public async void QRDownloadCallback(string json)
        {
            var result = await CaliburnUtil.Get<WebResult<List<ResDto>>>(json);
            Console.WriteLine($"拦截时间测试结束时间01：{System.DateTime.Now.ToLongTimeString()}");

            if (result.IsOk)
            {
                if (result.Data != null && result.Data.Count > 0)
                {
                    // Awaited so that callChromeResolve runs only after DownloadResources has
                    // finished on a thread-pool thread.
                    await Task.Run(() => vm.DownloadResources(result.Data));
                    CaliburnUtil.ExecProcess("JSHelper.callChromeResolve()");
                }
                else
                {
                    // Reached when the result is OK but Data is null or empty.
                    CaliburnUtil.Msg("未拦截到任何文件", "w");
                }
            }
            else
            {
                CaliburnUtil.Msg(result.Msg, CaliburnUtil.Warning);
            }
        }
    }
}
