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
            vm.Name = "正在删除...";
            vm.CanCancel = true;
            vm.Message = "正在删除全景,请稍后";

            var re = await Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>().ShowDialogAsync(vm, null, param);
            // A closed or cancelled dialog returns false or null, and both stop the deletion.
            if (re != true)
            {
                return;
            }
            // An Id of 0 means the tour was never sent to the service, so it is only removed from
            // the list and no request is made.
            if (p.Model.Id == 0)
            {
                NotifyWindow.Show("已删除全景");
                this.PanoramaCollections.Remove(p);
                return;
            }
            var result = await API.Implements.GetAPI().Delete(new List<int>() {p.Model.Id});

            if (result == null)
            {
                return;
            }
            NotifyWindow.Show(result.msg);
            // The service's message is shown either way, but the tour stays in the list unless
            // status is 1.
            if (result.status == 1)
            {
                this.PanoramaCollections.Remove(p);
            }
        }

        public async void LoadAds()
        {
            var result = await API.Implements.GetAPI().TextAd();
            if (result.status != 1)
            {
                return;
            }

            // Ads is set first because the animation reads its text and font from that property.
            this.Ads = result.data;
            LowerLeftPanel.StartAni(Ads.text, Ads.font);
        }
    }
}
