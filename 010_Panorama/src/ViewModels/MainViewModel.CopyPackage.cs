/*
 * Duplicates a panorama package: after a permission check it opens a copy dialog, sends the chosen
 * name and target to the copy API, and shows the result as a tip. In enterprise mode the dialog
 * can target the owner or an enterprise, and the list reloads only for owner copies.
 */
using PelneZa;
using Caliburn.Micro;
using Panorama.API;
using System;
using System.Collections.Generic;
using System.Text;
using Panorama.Models;
using System.Windows;
using System.Net.Http;
using Panorama.Views;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;

using System.Windows.Media.Animation;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Panorama.ViewModels
{
	public partial class MainViewModel : Screen,IHandle<CompositeViewModel>,IApp
	{
		public async void CopyPackage(PanoramaViewModel p)
		{
			// When the permission check fails, the method ends before any dialog opens.
			if (!GlobalInfo.IsHaveCompanyPermission(Permissions.PanoramaCopy, false, true))
			{
				return;
			}

			var settings = new Dictionary<string, object>();
			settings.Add(ResourceHost.ResourceLookup.GetString(4672), 450);
			// This value depends on enterprise mode: 286 in enterprise mode, otherwise 240.
			settings.Add(ResourceHost.ResourceLookup.GetString(4686), GlobalInfo.IsEnterprise ? 286 : 240);
			settings.Add(ResourceHost.ResourceLookup.GetString(9468), true);
			settings.Add(ResourceHost.ResourceLookup.GetString(4702), System.Windows.ResizeMode.NoResize);

			var copy = new CopyViewModel(p.Model.Id);
			var result = await IoC.Get<IWindowManager>().ShowDialogAsync(copy, null, settings);

			if (GlobalInfo.IsEnterprise)
			{
				if (result == true)
				{
					// The target flag is 0 when CopyToOwner is set and 1 otherwise; a null
					// EnterpriseID is sent as 0.
					var r = await API.Implements.GetAPI().Copy(p.Model.Id, copy.Name, copy.CopyToOwner ? 0 : 1, copy.EnterpriseID ?? 0);
					if (r == null)
					{
						GlobalInfo.Tip.ShowCenterTip(ResourceHost.ResourceLookup.GetString(9688));
						return;
					}
					if (r.status == 1)
					{
						if (copy.CopyToOwner)
						{
							ResetSelection();
							LoadedData(false);
						}
					}
					// The server message is shown whatever the status.
					GlobalInfo.Tip.ShowCenterTip(r.msg);
				}
			}
			else
			{
				if (result == true)
				{
					var r = await API.Implements.GetAPI().Copy(p.Model.Id, copy.Name, 0, 0);
					if (r == null)
					{
						GlobalInfo.Tip.ShowCenterTip(ResourceHost.ResourceLookup.GetString(9688));
						return;
					}
					// Only status 1 leads to a reload; any other status shows the server message
					// instead.
					if (r.status != 1)
					{
						GlobalInfo.Tip.ShowCenterTip(r.msg);
						return;
					}
					ResetSelection();
					LoadedData(false);
				}
			}
		}
	}
}
