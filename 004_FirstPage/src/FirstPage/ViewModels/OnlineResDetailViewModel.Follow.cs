/*
 * Posts a follow request for the shown resource's author and, on success, marks the dynamic detail
 * as followed; otherwise it shows the server's message as a centered tip.
 */
using Caliburn.Micro;
using FirstPage.Model;
using RalriLia.Shared.Render;
using PelneZa;
using PelneZa.Models;
using System;
using System.Windows;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Screen
    {
        public async void Follow()
        {
            WebResult result = await GlobalInfo.Web.PostAsync<WebResult>(ResUrl.userFollow, new { userId = OnlineResDetailInfo.AuthorId, type = 1 }, true);
            // A null result and a not-ok result both take the failure branch, so is_fans is set
            // only when the server confirms success.
            if (result != null && result.IsOk)
            {
                DynamicDetailInfo.is_fans = true;
                GlobalInfo.Tip.ShowCenterTip("");
            }
            else
            {
                // Guards against null before reading msg.
                GlobalInfo.Tip.ShowCenterTip(result == null ? "" : result.msg);
            }
        }
    }
}
