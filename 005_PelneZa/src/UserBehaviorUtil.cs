using PelneZa.Models;
using System.Threading.Tasks;
using PelneZa.Util;

namespace PelneZa
{
	public abstract class UserBehaviorUtil
	{
		/// <summary>
		/// 提交uid
		/// </summary>
		/// <param name="uid">用户的uid</param>
		public static void UploadData(string uid)
		{
			// Event codes used in this class: 20000 user, 20010 install, 20020 update, 20030
			// start, 20060 ad, 20070 ad exposure.
			DataPostModel post = new DataPostModel
			{
				title = "user",
				mac = KuNetUtil.GetMac(),
				user_id = uid,
				eventType = 20000
			};
			DataPostHelper.Post(post);
		}
		/// <summary>
		/// 安装，更新，启动插件用的对外开放方法，sendAll默认为false，此时newvirsion 属性无效
		/// </summary>
		/// <param name="type">插件类型  update :更新  start 启动     Install  安装</param>
		/// <param name="pluginid"> 插件Id</param>
		/// <param name="newversion"> 是否用最新版本宣传  默认为false，不使用最新版宣传，使用以前的旧版本    ,  true ： 则查询出当前插件的最新版进行传输  </param>
		/// <param name="new_version_id">插件版本id 5.1.0</param>
		/// <param name="new_plugin_id">插件id  3424</param>
		public static  void UploadPluginData(string type,int pluginid,bool newversion=false,int new_version_id=0,int new_plugin_id=0)
		{
			DataPostModel post = new DataPostModel();
			// Runs on the thread pool. The caller does not wait for the lookup or the post, and
			// does not see their exceptions.
			new Task(() => 
			{			
				post.title = "plugin";
				post.mac = KuNetUtil.GetMac();
				// When newversion is false, new_version_id and new_plugin_id are ignored, and the
				// version id is looked up from pluginid.
				if (newversion==true)
				{
					post.version_id = new_version_id;
					post.plugin_id = new_plugin_id;
				}
				else
				{
					post.version_id = PluginHelper.GetPluginsVersionIdByPluginId(pluginid);
					post.plugin_id = pluginid;
				}
				// The match is case-sensitive against lowercase names. Any other type value builds
				// the post but never sends it.
				switch (type)
				{
					case "install":
						post.eventType = 20010;
						DataPostHelper.Post(post);
						return;
					case "update":
						post.eventType = 20020;
						DataPostHelper.Post(post);
						break;
					case "start":
						post.eventType = 20030;
						DataPostHelper.Post(post);
						return;
					default:
						return;
				}
			}).Start();
		}

		/// <summary>
		/// 软件、插件、书屋曝光统计用对外开放的方法
		/// </summary>
		/// <param name="ll_ids">链聚Id   1389039</param>
		/// <param name="res_type">资源类型 Plugin  Soft   Shelf</param>
		/// <param name="expose_page">曝光页面 PluginCenter MyPlugin Software MyShelf Empty</param>
		public static void UploadExpose(string ll_ids, DataType res_type, int expose_page)
		{
		}
		/// <summary>
		/// 上传数据
		/// </summary>
		/// <param name="eventType">数据包类型</param>
		/// <param name="data">上传数据json</param>
		public static void UploadData(int eventType, string data)
		{
			// The payload goes through as the given JSON string, and eventType is supplied by the
			// caller.
			DataPostModel post = new DataPostModel
			{
				title = "save_res",
				mac = KuNetUtil.GetMac(),
				data = data,
				eventType = eventType
			};
			DataPostHelper.Post(post);
		}
		/// <summary>
		/// 广告
		/// </summary>
		/// <param name="ad_id">广告ID</param>
		/// <param name="ad_location">广告位置</param>
		/// <param name="user_id">用户ID</param>
		public static void UploadAdData(int ad_id, int ad_location, int user_id)
		{
			DataPostModel post = new DataPostModel
			{
				ad_id = ad_id,
				ad_location = ad_location,
				user_id = user_id,
				eventType = 20060,
				mac = KuNetUtil.GetMac()
			};
			DataPostHelper.Post(post);
		}
		/// <summary>
		/// 广告曝光
		/// </summary>
		/// <param name="ad_id">广告id</param>
		/// <param name="ad_location">曝光展示位置</param>
		public static void UploadAdExpose(int ad_id, int ad_location)
		{
			new Task(() =>
			{
				DataPostModel post = new DataPostModel
				{
					ad_id = ad_id,
					ad_location = ad_location,
					eventType = 20070,
					mac = KuNetUtil.GetMac()
				};
				// Anonymous exposures are still sent, with user_id set to 0.
				if (KuLogin.IsLogined() == true)
				{
					post.user_id = KuLogin.GetCurrentUser().UserId;
				}
				else
				{
					post.user_id = 0;
				}
				DataPostHelper.Post(post);
			}).Start();
		}
	}
}
