/*
 * Adds a new local resource built from a list of picture paths, and loads recycle-bin data for the
 * current data type. AddRes creates the resource under a fresh GUID, saves it with its images to
 * the add database, pushes it for sync, then refreshes the matching app view model.
 * LoadInvalidThings reads invalid things on a background task and returns two lookups built from
 * them.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models.DataBase;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd.Multimerge;
using LocalManagement.ViewModels.MyAdd.Single;
using MImageWaterfallView.UserControls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd
{
	public partial class MyAddListViewModel : ScreenEx
	{
		public async void AddRes(List<string> pictureList, DataType dataType)
		{
			// Empty input returns before any id is made or the database is touched.
			if (!pictureList.Any())
			{
				return;
			}
			string resId = Guid.NewGuid().ToString("D");
			IMyAddDb myAddDb = new MyAddDbUtil(false).Db;
			string resRelDir = "";
			string text = "";
			// In NAS mode the database path and the resource directory both stay empty strings.
			if (!GlobalCache.IsNasMode)
			{
				text = await myAddDb.GetDbFilePath(null, isAbsolute: true);
				resRelDir = myAddDb.ResRelDir + "/" + resId;
			}
			string text2 = pictureList.First().ReplaceFormat();
			// When no classify node is selected, the id falls back to 0.
			int selLocalClassifyId = (((LocalClassifyViewModel)GetAppViewModel().LocalClassifyViewModel).GetSelectNode()?.Id).GetValueOrDefault();
			LocalRes localRes = new LocalRes(resId, text2, dataType, selLocalClassifyId, resRelDir, null);
			List<ImageInfo> addList2 = pictureList.Select((string o) => new ImageInfo(o, isAbsolute: false)).ToList();
			// Only the first image is marked as the cover; the empty check above guarantees it
			// exists.
			addList2.First().IsCover = true;
			(string relFilePath, string absFilePath) absoluteRelativeFilePath = await SingleAddViewModel.SaveToDb(myAddDb, text, localRes, addList2, isMove: true, isStep: false);
			// An empty relative path stops the flow, so nothing is pushed or refreshed.
			if (string.IsNullOrEmpty(absoluteRelativeFilePath.relFilePath))
			{
				return;
			}
			// A false result skips the view refresh and leaves Info unchanged.
			if (!(await SyncResUtil.PushResInfo(isAsync: false, localRes, addList2, absoluteRelativeFilePath.relFilePath, true)))
			{
				return;
			}
			object appViewModel = GlobalCache.GetAppViewModel(this.DataType);
			if (appViewModel != null)
			{
				((AppViewModel)appViewModel).RefreshData();
			}
			Info = "";
		}

		private Task<Tuple<Dictionary<string, string>, Dictionary<string, ThingInfo>>> LoadInvalidThings()
		{
			IMyAddDb myAddDb = GlobalCache.GetAppViewModel(this.DataType).MyLibraryViewModel.MyAddDb;
			base.Info = Languages.GetValue("正在同步回收站数据");
			return Task.Run(async delegate
			{
				List<ThingInfo> thingInfoList = myAddDb.GetAllInvalidThingInfoList().ToList();
				List<ThingInfo> list = thingInfoList;
				Dictionary<string, ThingInfo> dictionary = new Dictionary<string, ThingInfo>();
				foreach (ThingInfo item in list)
				{
					// If a ThingId repeats, the later entry overwrites the earlier one.
					dictionary[item.ThingId] = item;
				}
				// Item1 maps each ResId to its ThingId; item2 maps each ThingId to its ThingInfo.
				return new Tuple<Dictionary<string, string>, Dictionary<string, ThingInfo>>(item1: (await myAddDb.GetAllThingResByThingIds(from o in thingInfoList
				select o.ThingId)).Select(delegate(ThingRes o)
				{
					Dictionary<string, string> obj2 = new Dictionary<string, string> { { o.ResId, o.ThingId } };
					return obj2;
				}).Aggregate(new Dictionary<string, string>(), delegate(Dictionary<string, string> item1, Dictionary<string, string> item2)
				{
					// Each step copies the accumulated map and merges in one pair, replacing
					// common keys, so a ResId listed twice, first with thing A and then with thing
					// B, ends up mapped to B.
					Dictionary<string, string> dictionary3 = new Dictionary<string, string>(item1);
					dictionary3.AddRange(item2, replaceCommon: true);
					return dictionary3;
				}), item2: dictionary);
			});
		}
	}
}
