/*
 * Removes a panorama after the user confirms in a modal dialog, and loads a text advertisement.
 * Deletion first checks CanDeletePanorama, then shows a fixed 350x200, non-resizable
 * ConfirmViewModel dialog. Only a true answer goes on. A panorama with Id 0 is dropped locally
 * without a server call; any other is sent to the API's Delete as a one-item id list. LoadAds
 * fetches TextAd and, on status 1, stores and shows its data.
 */
using PelneZa;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Panorama.ViewModels
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class MainViewModel : Caliburn.Micro.Screen, IApp, Caliburn.Micro.IHandle<CompositeViewModel>
    {
        /// <summary>
        /// 通知服务器,删除全景
        /// </summary>
        /// <param name="p"></param>
        public async void DeletePanoramaFromServer(PanoramaViewModel p)
        {
            if (!CanDeletePanorama(p))
            {
                return;
            }
            var param = new Dictionary<string, object>();
            param["Width"] = 350;
            param["Height"] = 200;
            param["ShowInTaskbar"] = true;
            param["ResizeMode"] = ResizeMode.NoResize;

            var vm = new ConfirmViewModel();
            vm.DisplayName = "正在删除...";
            vm.DisplayCancel = true;
            vm.Content = "正在删除全景,请稍后";

            // The result is a nullable bool, so both cancel (false) and closing without an answer
            // (null) end the method.
            var re = await Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>().ShowDialogAsync(vm, null, param);
            if (re != true)
            {
                return;
            }
            // With Id 0 the panorama is removed only from PanoramaCollections, with no request to
            // the server.
            if (p.Model.Id == 0)
            {
                GlobalInfo.Tip.ShowCenterTip("已删除全景");
                this.PanoramaCollections.Remove(p);
                return;
            }
            var result = await API.Implements.GetAPI().Delete(new List<int>() {p.Model.Id});

            // A null response ends the method with no tip, and the panorama stays in the list.
            if (result == null)
            {
                return;
            }
            GlobalInfo.Tip.ShowCenterTip(result.msg);
            // The server message is shown for every status, but the item is removed only when
            // status is 1.
            if (result.status == 1)
            {
                this.PanoramaCollections.Remove(p);
            }
        }

        public async void LoadAds()
        {
            var result = await API.Implements.GetAPI().TextAd();
            // On a null result or any status other than 1, Ads keeps its previous value and no tip
            // appears.
            if (result == null || result.status != 1)
            {
                return;
            }

            // Ads is set first, then its text is shown in the lower-left tip.
            this.Ads = result.data;
            GlobalInfo.Tip.ShowBottomLeftTip(Ads.text);
        }
    }
}
