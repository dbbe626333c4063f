/*
 * Downloads a node's small image as bytes on a thread-pool task and stores them on the given
 * NodeTaskInfo, leaving the stored bytes unchanged unless the reply status is OK.
 */
using CloudRenderWindows.Model;
using PelneZa;
using Newtonsoft.Json;
using System;
using System.IO.MemoryMappedFiles;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using Utils;
using System.IO.Compression;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 包含了3x机器信息的行
    /// </summary>
    public partial class Render3xRow : NotifyBase
    {
		/// <summary>
		/// 根据节点图片url加载图片
		/// </summary>
		public async Task Get3xNodeSmallImgUrl(NodeTaskInfo o)
		{
			await Task.Run(() =>
			{
				HttpItem item = new HttpItem();
				// The rnd value (1 to 99999, e.g. rnd=4821) makes each call's URL differ;
				// NodeSmallImgUrl is inserted as is, without encoding.
				item.URL = string.Format("/RenderApi.aspx?getfile=true&FileType=img&f={0}&rnd={1}", o.NodeSmallImgUrl, new Random().Next(1, 100000));
				item.Timeout = 1000;
				item.ResultType = Utils.ResultType.Byte;
				item.Allowautoredirect = true;
				var ress = new Utils.HttpHelper().GetHtml(item);
				// On any other status, such as a timeout or 404, NodeSmallImgByte keeps whatever
				// it held before.
				if (ress.StatusCode == HttpStatusCode.OK)
				{
					o.NodeSmallImgByte = ress.ResultByte;
				}
			});
		}
		/// <summary>
		/// 根据节点图片url加载图片
		/// </summary>
		public async Task Get3xNode2SmallImgUrl(NodeTaskInfo o)
		{
			await Task.Run(() =>
			{
				HttpItem item = new HttpItem();
				// This builds the same request as Get3xNodeSmallImgUrl, also from NodeSmallImgUrl,
				// and writes to the same NodeSmallImgByte property.
				item.URL = string.Format("/RenderApi.aspx?getfile=true&FileType=img&f={0}&rnd={1}", o.NodeSmallImgUrl, new Random().Next(1, 100000));
				item.Timeout = 1000;
				item.ResultType = Utils.ResultType.Byte;
				item.Allowautoredirect = true;
				var ress = new Utils.HttpHelper().GetHtml(item);
				if (ress.StatusCode == HttpStatusCode.OK)
				{
					o.NodeSmallImgByte = ress.ResultByte;
				}
			});
		}
	}
}
