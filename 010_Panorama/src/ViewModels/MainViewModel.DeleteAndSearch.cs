/*
 * Reacts to element-switch messages, deletes the selected panoramas after the user confirms, and
 * runs searches that refill the panorama list. Delete and Search both call the remote API at
 * webAPI and both change the shared PanoramaCollections. Search also stores its response in the
 * webResult field.
 */
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;

namespace Panorama.ViewModels
{
    public partial class MainViewModel : Screen, IApp, IHandle<CompositeViewModel>
    {
        /// <summary>
        /// 处理元素切换
        /// </summary>
        public void Handle(CompositeViewModel message)
        {
            // All four media collections are emptied, but only thumbnails are refilled, from each
            // render item's Default value.
            ThumbnailCollections.Clear();
            ImageCollections.Clear();
            VideoCollections.Clear();
            AudioCollections.Clear();

            ThumbnailCollections.AddRange(message.RenderCollections.Select(x => x.Default));
        }

        /// <summary>
        /// 删除
        /// </summary>
        public async void Delete()
        {
            try
            {
                var confirmViewModel = new ConfirmViewModel
                {
                    MessageAlignment = TextAlignment.Center,
                    Message = (string)H5PlayBinding.Binding("confirmViewModel_Message"),
                    CancelButtonContent = AppKit.GetTranslation((decimal)Language.取消),
                    CancelButtonForeground = AppKit.GetColor((decimal)Color.警告),
                    SubmitButtonContent = AppKit.GetTranslation((decimal)Language.确定),
                    SubmitButtonForeground = AppKit.GetColor((decimal)Color.主色)
                };
                // Any result other than true counts as a cancel.
                var flag = await AppKit.ConfirmAsync(confirmViewModel);

                if (flag != true)
                {
                    return;
                }

                // If PanoramaViewModel is null, to_ids is null and the request is still sent.
                var PanoramaIds = new { to_ids = PanoramaViewModel?.Select(x => x.Id).ToList() };
                var webresult = await PanoramaAPI.Delete(webAPI + "Common/Batch",
                PanoramaIds, header);

                // A status of 1 means success; a null response also stops here without a message.
                if (webresult?.status != 1)
                {
                    return;
                }

                // ToList copies the selection first, so the removal loop runs over a fixed list.
                PanoramaViewModel?.ToList().ForEach(a => PanoramaCollections.Remove(a));

                if (PanoramaCollections.Count < 10)
                {
                    ResetSelection();
                }

                AppKit.OutputAsync(webresult.message, LeftRight.Right);
            }
            catch (Exception ex)
            {
                // Because the method is async void, errors cannot reach the caller, so they are
                // shown to the user here.
                AppKit.OutputAsync(ex.Message, LeftRight.Right);
            }
        }

        /// <summary>
        /// 查找
        /// </summary>
        public async void Search()
        {
            webResult = await PanoramaAPI.Search(webAPI + "SEO/SearchIndex", this);

            if (webResult?.status != 1)
            {
                AppKit.OutputAsync((string)H5PlayBinding.Binding("common_serve_Error"), LeftRight.Right);
                return;
            }

            // The untyped data payload is turned back into JSON text so it can be read as a typed
            // page result.
            var assetsJson = webResult.data.ToString();
            var jsonResult = JsonConvert.DeserializeObject<WebPageResult<PanoramaData>>(assetsJson);

            // The list is cleared before the null check, so an empty result leaves it empty.
            PanoramaCollections.Clear();
            if (jsonResult?.data?.list == null)
            {
                return;
            }
            foreach (var item in jsonResult?.data?.list)
            {
                AppDispatcher.Invoke(new Action(() =>
                {
                    PanoramaCollections.Add(new PanoramaViewModel(item));
                }));
            }
        }
    }
}
