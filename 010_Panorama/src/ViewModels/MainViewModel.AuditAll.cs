/*
 * Applies one batch publish and display setting to the selected panoramas. It checks the publish
 * permission, takes the selection, shows a fixed-size dialog, sends the selected ids and the
 * dialog's three optional choices to the API, then copies those choices onto each local model.
 * Each step returns early when it fails or is cancelled.
 */
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Panorama.ViewModels
{
    public partial class MainViewModel : Screen, IApp, IHandle<CompositeViewModel>
    {

        /// <summary>
        /// 审核文件
        /// </summary>
        public async void AuditAll()
        {
            if (!GlobalInfo.IsHaveCompanyPermission(Permissions.Publish, false, true))
            {
                return;
            }
            var selected = GetList();
            // A null selection ends the command before any dialog is shown.
            if (selected == null)
            {
                return;
            }
            var settings = new Dictionary<string, object>() {
                { "Width" , 320},
                { "Height" , 224},
                { "ShowInTaskbar" , true},
                { "ResizeMode" , ResizeMode.NoResize}
            };
            var dsv = new DisplayViewModel();
            var confirmed = await GlobalInfo.WindowManager.ShowDialogAsync(dsv, null, settings);
            // Only an explicit true goes on; false or null cancels.
            if (confirmed != true)
            {
                return;
            }
            var result = await API.Implements.GetAPI().DisplaySetting(selected.Select(x => x.Model.Id).ToList(), dsv.PublishToOfficial, dsv.PublishToPrivate, dsv.DisplayPhone);
            if (result == null)
            {
                GlobalInfo.Tip.ShowCenterTip("操作失败");
                return;
            }
            // Any status other than 1 returns with no message and leaves the models unchanged.
            if (result.status != 1)
            {
                return;
            }
            foreach (var panorama in selected)
            {
                // True sets UnderAudit with PublishOfficial true, false sets PendingAudit with it
                // false, and null keeps both as they were.
                if (dsv.PublishToOfficial.HasValue)
                {
                    if (dsv.PublishToOfficial.Value)
                    {
                        panorama.Model.AuditState = PanoramaAudit.UnderAudit;
                        panorama.Model.PublishOfficial = true;
                    }
                    else
                    {
                        panorama.Model.AuditState = PanoramaAudit.PendingAudit;
                        panorama.Model.PublishOfficial = false;
                    }
                }
                if (dsv.PublishToPrivate.HasValue)
                {
                    panorama.Model.PublishPrivate = dsv.PublishToPrivate.Value;
                }
                if (dsv.DisplayPhone.HasValue)
                {
                    panorama.Model.PhoneDisplay = dsv.DisplayPhone.Value;
                }
            }
            // The server's message is shown only after the local models are updated.
            GlobalInfo.Tip.ShowCenterTip(result.msg);
        }
    }

}
