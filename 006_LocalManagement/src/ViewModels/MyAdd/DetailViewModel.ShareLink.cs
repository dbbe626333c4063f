/*
 * Fetches a panorama share URL template for the current resource and user, fills in the resource's
 * name and id, copies the result to the clipboard and shows a confirmation, keeping a loading
 * message open until then.
 */
using Aliyun.OSS;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.ViewModels.Message;
using MImageWaterfallView;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class DetailViewModel : ScreenEx
    {
        public async void CopyPanoramaLink()
        {
            var maybe = MessageBootstrapper.Instance.Show("正加载分享链接...");
            try
            {
            await Task.Run(async () =>
            {
                var data = await HttpBussIPTVService.Instance.PanoramaShare(resInfoAll.res_id, GlobalConfig.Instance.UserInfo.uid);
                //链接必须克隆一份，否则多次执行时会附加之前的链接
                var share = (string)data.share_url_https.Clone();
                // Each {name} and {res_id} placeholder in the template is replaced, and a template
                // with neither is copied unchanged.
                share = share.Replace("{name}", resInfoAll.res_name);
                share = share.Replace("{res_id}", resInfoAll.res_id);
                // The loading message is closed before the copy, so it never shows next to the
                // confirmation; if the request throws, the handler below closes it instead.
                maybe.Close();
                LocalUtils.CopyText(share);
                MessageBootstrapper.Instance.Show("已复制分享链接到剪贴板！");
            });
            }
            catch (Exception)
            {
                // Any exception from the request or the text steps ends up here: the loading
                // message is closed and no other message is shown, so the failure is silent.
                maybe.Close();
            }
        }
    }
}
