/*
 * Sends panorama display, encryption, settings and publish requests to the default server as
 * authenticated POSTs, each with a typed request body. Every method gets a client from
 * MainConfig.GetMgWeb and takes its URL from a helper. It joins id lists into one comma-separated
 * string and maps each boolean flag to resource string 10230 when true or 10224 when false. The
 * caller awaits the returned WebResult.
 */
using PelneZa;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace Panorama.API
{
	public partial class EnterprisePanorama : IPanorama
	{
		public async Task<WebResult> ShowOnPanorama(List<int> ids, bool display)
		{
			MgWeb client = MainConfig.GetMgWeb(EnvManager.DefaultServer);
			object obj = SetWatermarkUrl();
			// For example, ids [3, 7, 9] become "3,7,9", and an empty list gives "".
			string tmpalId = string.Join(",", ids);
			object displayObj = display ? ResourceHost.ResourceLookup.GetString(10230) : ResourceHost.ResourceLookup.GetString(10224);
			return await client.PostAsync<WebResult>((string)obj, new DisplayRequest<string, string>(tmpalId, (string)displayObj), needAuth: true);
		}
		public async Task<WebResult> ShowOnPanorama(string password, List<int> ids, bool encrypt)
		{
			MgWeb client = MainConfig.GetMgWeb(EnvManager.DefaultServer);
			object obj = SetPhoneTimeUrl();
			string tmpalId = string.Join(",", ids);
			object encryptObj = encrypt ? ResourceHost.ResourceLookup.GetString(10230) : ResourceHost.ResourceLookup.GetString(10224);
			// Only an exact empty string sends IdsRequest without the password. A null password
			// fails this test, so it takes the PasswordRequest branch.
			if (password == string.Empty)
			{
				return await client.PostAsync<WebResult>((string)obj, new IdsRequest<string, string>(tmpalId, (string)encryptObj), needAuth: true);
			}
			return await client.PostAsync<WebResult>((string)obj, new PasswordRequest<string, string, string>(tmpalId, (string)encryptObj, password), needAuth: true);
		}
		public async Task<WebResult> Reset(List<int> ids, int language, bool autorotate, int speed, bool openshow, bool preview)
		{
			MgWeb client = MainConfig.GetMgWeb(EnvManager.DefaultServer);
			object obj = GetSettingsUrl();
			string obj2 = string.Join(",", ids);
			int obj3 = language;
			object obj4 = autorotate ? ResourceHost.ResourceLookup.GetString(10230) : ResourceHost.ResourceLookup.GetString(10224);
			int obj5 = speed;
			object obj6 = openshow ? ResourceHost.ResourceLookup.GetString(10230) : ResourceHost.ResourceLookup.GetString(10224);
			object obj7 = preview ? ResourceHost.ResourceLookup.GetString(10230) : ResourceHost.ResourceLookup.GetString(10224);
			// The arguments follow the generic parameter order: ids, language, autorotate, speed,
			// openshow, preview. Reordering them would shift the fields in the body.
			return await client.PostAsync<WebResult>((string)obj, new PanoramaQueryRequest<string, int, string, int, string, string>(obj2, obj3, (string)obj4, obj5, (string)obj6, (string)obj7), needAuth: true);
		}
		public async Task<WebResult> Publish(int id, int time)
		{
			MgWeb client = MainConfig.GetMgWeb(EnvManager.DefaultServer);
			// Unlike the other calls, the id and time go out as ints, with no joining or flag
			// mapping.
			return await client.PostAsync<WebResult>((string)SetLanguageUrl(), new IdTimeRequest<int, int>(id, time), needAuth: true);
		}
	}
}
