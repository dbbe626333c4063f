using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Aliyun.OSS;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.ViewModels;
using LocalManagement.Apis;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using LocalManagement.Interfaces;
using LocalManagement.Utils.DataBase;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement
{
    /// <summary>
    /// 程序缓存
    /// </summary>
    public abstract partial class GlobalCache
    {
        /// <summary>
        /// The signed-in user's id as a number (0 when nobody is signed in).
        /// </summary>
        public static int Username => Convert.ToInt32(GlobalInfo.UserInfo?.userId);

        /// <summary>
        /// Whether the client runs offline.
        /// </summary>
        public static bool IsOfflineMode => GlobalInfo.IsOffline;

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public static PelneZa.ViewModels.UserViewModels.UserViewModel UserInfo => GlobalInfo.UserInfo;

        /// <summary>
        /// 登录信息（用户id）
        /// </summary>
        public static LoginInfo LoginUser => Setting.LoginData;

        /// <summary>
        /// 当前用户所在企业
        /// </summary>
        public static CompanyInfo LoginCompany => GlobalInfo.CompanyInfo;

        public static string UserId => GlobalInfo.UserInfo?.userId;

        public static string UserName => GlobalInfo.UserInfo?.RealName;

        /// <summary>
        /// 是否企业版
        /// </summary>
        public static bool IsEnterprise => GlobalInfo.IsEnterprise;

        public static bool IsCompanyUser => GlobalInfo.IsEnterprise;

        /// <summary>
        /// 企业成员（非管理员）
        /// </summary>
        public static bool IsEnterpriseMember => GlobalInfo.IsEnterprise && GlobalInfo.CompanyPermission?.is_root_role != 1;

        /// <summary>
        /// 企业版是否连接NAS
        /// </summary>
        public static bool IsNasMode => GlobalInfo.IsEnterprise && NasUtil.IsConnect;

        public static bool UseMySql => NasUtil.IsUseMySql;

        /// <summary>
        /// 是否使用NAS（企业版）
        /// </summary>
        public static bool IsUseNas => GlobalInfo.IsEnterprise;

        public static bool IsNasConnected => NasUtil.IsConnect;

        public static bool IsNasOffline => !NasUtil.IsConnect;

        /// <summary>
        /// NAS根目录
        /// </summary>
        public static string NasRootPath => NasUtil.Address;

        /// <summary>
        /// 输出调试信息
        /// </summary>
        public static void ConsoleDebug(string message) => GlobalInfo.Log.Debug(message);

        /// <summary>
        /// 是否调试状态（调试版本）
        /// </summary>
        public static bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 本地插件配置（LocalPlugin.xml）
        /// </summary>
        public static XmlConfigUtil LocalPluginConfig => localPluginConfig ?? (localPluginConfig = new XmlConfigUtil(Path.Combine(GlobalInfo.DataPath, "LocalPlugin.xml"), "LocalPlugin"));

        private static XmlConfigUtil localPluginConfig;

        /// <summary>
        /// 当前程序所在磁盘
        /// </summary>
        public static DiskInfo CurrentDiskInfo => DiskInfo.GetCurrentDisk();

        /// <summary>
        /// 企业版NAS根目录（以分隔符结尾）
        /// </summary>
        public static string GetAppRootPath()
            => NasUtil.Address == null || NasUtil.Address.EndsWith("\\") || NasUtil.Address.EndsWith("/") ? NasUtil.Address : NasUtil.Address + "\\";

        /// <summary>
        /// NAS上在线资源的相对目录
        /// </summary>
        public static string GetOnlineResRelative() => new NormenoPath().NasOnlineResDir;

        /// <summary>
        /// NAS上本地资源的相对目录
        /// </summary>
        public static string EnterpriseResDir => new NormenoPath().NasLocalDir;

        /// <summary>
        /// 企业版数据库目录
        /// </summary>
        public static string EnterpriseDbDir => GetAppRootPath() + EnterpriseResDir + "\\";

        /// <summary>
        /// 网站根地址
        /// </summary>
        public static string WebsiteRootPath => ApiAddress.Main ?? "";

        public static bool CheckPermission(Permissions permissions, bool isShowDialog = false, bool isNeedTip = true)
            => GlobalInfo.IsHaveCompanyPermission(permissions, isShowDialog, isNeedTip);

        /// <summary>
        /// Records one user action by its behaviour id (the enum member's Description).
        /// </summary>
        public static void RecordUserBehavior(BehaviorUid behavior)
        {
            BehaviorHelper.Record(behavior.GetEnumDescription());
        }

        /// <summary>
        /// 是否急速添加
        /// </summary>
        public static bool IsFastBatchAdd { get; set; }

        /// <summary>
        /// 存在旧数据的数量
        /// </summary>
        public static int ExistOldDataCount { get; set; }

        /// <summary>
        /// 急速添加，文件路径集合，急速添加（已经存在于网盘不需要上传）
        /// </summary>
        public static List<string> FastPathList { get; set; } = new List<string>();

        /// <summary>
        ///  急速添加，图片路径集合，急速添加（已经存在于网盘不需要上传）
        /// </summary>
        public static List<string> FastPicPathList { get; set; } = new List<string>();

        /// <summary>
        /// 本地图片缓存文件夹
        /// </summary>
        public static string LocalManagementImageDir
            => KuCommonLibrary.AppDirectory.CacheDirectory + @"\LocalManagement\Image";

        public static bool IsFixedSize { get; set; }

        /// <summary>
        /// 默认封面图片地址
        /// </summary>
        private static string defaultCoverUrl;

        /// <summary>
        /// 获取缓存程序key
        /// </summary>
        public static string GetCacheKey(DataType dataType, string describe, bool isRelateAccount)
        {
            string user = "";
            if (isRelateAccount)
            {
                // In the enterprise edition the team space id is used instead of the user uid, so
                // all members of a team share cache entries.
                if (GlobalInfo.IsEnterprise && GlobalInfo.CompanyInfo is { } enterprise)
                {
                    user = enterprise.company_id.ToString();
                }
                else if (GlobalInfo.UserInfo is { } us)
                {
                    user = us.userId;
                }
            }

            string org = GlobalInfo.IsEnterprise ? "enterprise" : "personal";

            // Parts are joined with no separator. With the enterprise edition, team space id 12
            // and describe "分类", the key is "enterprise12" + dataType + "分类". Without an account,
            // or when isRelateAccount is false, the user part is empty.
            return $"{org}{user}{dataType}{describe}";
        }

        #region 列表属性缓存

        #region 域 private static Dictionary<string, object> mCache
        /// <summary>
        /// 缓存Dictionary
        /// </summary>
        private static Dictionary<string, object> mCache;
        #endregion

        #region 方法 public static T GetCache<T>(string key)
        /// <summary>
        /// 读取缓存
        /// </summary>
        public static T GetCache<T>(string key) where T : class
        {
            // The dictionary is created on first use. Returns null when the key is missing or the
            // stored value is not a T.
            if (mCache == null)
            {
                mCache = new Dictionary<string, object>();
            }

            if (mCache.ContainsKey(key))
            {
                return mCache[key] as T;
            }

            return null;
        }
        #endregion

        #region 方法 public static void SetCache(string key, object value)
        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="key">缓存Key</param>
        /// <param name="value">值对象</param>
        public static void SetCache(string key, object value)
        {
            if (mCache == null)
            {
                mCache = new Dictionary<string, object>();
            }

            // Writing an existing key replaces its value.
            mCache[key] = value;
        }

        #endregion

        #endregion

        #region 列表属性独立缓存

        #region 域 private static Dictionary<string, List<TagNode>> cache
        /// <summary>
        /// 缓存Dictionary
        /// </summary>
        private static Dictionary<string, List<TagNode>> cache;
        #endregion

        #region 静态方法 public static async void FullSearchToPush()
        /// <summary>
        /// 程序启动后，判断本地资源是否完善
        /// </summary>
        public static async void FullSearchToPush()
        {
            if (GlobalInfo.UserInfo == null)
            {
                return;
            }

            GlobalInfo.Log.Info("开始设置本地资源对应的文件状态");

            // ExecuteTask is handed an async lambda, so it yields a task that wraps the inner
            // task. The first await unwraps to the inner task and the second gives the list.
            List<ThingInfo> localResInfos = await await NasUtil.ExecuteTask(async () => await MyAddDbUtil.GetAllLocalRes(true));

            // The local list is read before this check. When the enterprise edition has no NAS
            // connection, nothing is reported to the server.
            if (GlobalInfo.IsEnterprise && !NasUtil.IsConnect)
            {
                return;
            }

            await SetResFileStatusToServer(localResInfos.Select(t => t.ResDetailInfo.Id).ToList(), 1, "");
        }
        #endregion

        #region 静态方法 private static async Task SetResFileStatusToServer(List<string> localResIds, int type, string tip)
        /// <summary>
        /// 设置后台本地生产任务的上传状态标识
        /// </summary>
        private static async Task SetResFileStatusToServer(List<string> localResIds, int type, string tip)
        {
            // An empty id list sends no request. The outcome is only logged and never reaches the
            // caller.
            if (!localResIds.Any())
            {
                return;
            }

            string strHandleUids = localResIds.PinJieString(",");

            // One request carries all ids. The type value passed here is forwarded unchanged.
            WebResult setRes = await MyAddApi.GetMyAddApi().BatchSetResFileStatusAsync("", strHandleUids, type);

            if (setRes.IsOk)
            {
                GlobalInfo.Log.Info(string.Format("设置生产任务 {0} 个对应的文件状态成功！", localResIds.Count));
            }
            else
            {
                GlobalInfo.Log.Info(string.Format("后台设置生产任务 {0} 个对应的文件状态失败！", localResIds.Count));
            }
        }
        #endregion

        #region 方法 public static async Task<List<TagNode>> GetTagListAsync(DataType dataType, bool isReadCache)
        public static async Task<List<TagNode>> GetTagListAsync(DataType dataType, bool isReadCache)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return new List<TagNode>();
            }

            if (cache == null)
            {
                cache = new Dictionary<string, List<TagNode>>();
            }

            string key = GetCacheKey(dataType, "标签", true);
            if (isReadCache && cache.ContainsKey(key))
            {
                return cache[key];
            }

            var list = (await MyAddApi.GetMyAddApi().GetTagsAsync(dataType))
                .Select(t => new TagNode(dataType, t.Item1, t.Item2)).ToList();

            return cache[key] = list;
        }
        #endregion

        #region 方法 public static async Task<TagNode> GetTagAsync(DataType dataType, int id)
        public static async Task<TagNode> GetTagAsync(DataType dataType, int id)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return null;
            }

            // Returns null when no user is signed in or no tag has that id.
            return (await GetTagListAsync(dataType, true)).FirstOrDefault(t => t.Id == id);
        }
        #endregion

        #region 方法 public static void SetTagList(DataType dataType, List<TagNode> list)
        public static void SetTagList(DataType dataType, List<TagNode> list)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return;
            }
        }
        #endregion

        #endregion

        #region【5】材料列表属性独立缓存

        #region 域 private static Dictionary<DataType, List<CommonModel>> cache_style
        /// <summary>
        /// 缓存Dictionary
        /// </summary>
        private static Dictionary<DataType, List<CommonModel>> cache_style;
        #endregion

        #region 方法 public static async Task<List<CommonModel>> GetStyleListAsync(DataType dataType, bool isReadCache)
        public static async Task<List<CommonModel>> GetStyleListAsync(DataType dataType, bool isReadCache)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return new List<CommonModel>();
            }

            if (cache_style == null)
            {
                cache_style = new Dictionary<DataType, List<CommonModel>>();
            }
            
            // Cached items have IsSelected and IsEnabled reset to false on every cached read,
            // because all callers get the same instances. A list that has just been fetched from
            // the server is returned without this reset.
            if (isReadCache && cache_style.ContainsKey(dataType))
            {
                var cacheList = cache_style[dataType];

                foreach (var item in cacheList)
                {
                    item.IsSelected = false;
                    item.IsEnabled = false;
                }

                return cacheList;
            }

            var list = await Apis.PersonalApi.GetStyleListAsync(dataType);

            // An empty result is not cached, so the next call queries the server again.
            if (list.Any())
            {
                // This cache is keyed by data type only, not by the key from GetCacheKey, so the
                // entry does not change with account or team.
                return cache_style[dataType] = list;
            }

            return list;
        }
        #endregion

        #region 方法 public static async Task<CommonModel> GetStyleAsync(DataType dataType, int id)
        public static async Task<CommonModel> GetStyleAsync(DataType dataType, int id)
        {
            return (await GetStyleListAsync(dataType, true)).FirstOrDefault(t => t.Id == id);
        }
        #endregion

        #endregion

        #region【6】分类列表属性独立缓存

        #region 域 private static Dictionary<string, List<LocalClassifyInfo>> cache_classify
        /// <summary>
        /// 缓存Dictionary
        /// </summary>
        private static Dictionary<string, List<LocalClassifyInfo>> cache_classify;
        #endregion
        
        #region 方法 public static List<LocalClassifyInfo> GetClassifyList(DataType dataType, bool isReadCache)
        /// <summary>
        /// 获取分类列表
        /// </summary>
        public static List<LocalClassifyInfo> GetClassifyList(DataType dataType, bool isReadCache)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return new List<LocalClassifyInfo>();
            }
            
            if (cache_classify == null)
            {
                cache_classify = new Dictionary<string, List<LocalClassifyInfo>>();
            }

            // The key includes the account or team, so each signed-in identity gets its own entry.
            string key = GetCacheKey(dataType, "分类", true);

            if (isReadCache && cache_classify.ContainsKey(key))
            {
                return cache_classify[key];
            }

            var list = MyAddApi.GetMyAddApi().GetClassifyList((int) dataType);

            // A null or empty server result is not cached. The caller still gets a new empty list,
            // never null.
            if (list != null && list.Any())
            {
                return cache_classify[key] = list;
            }

            return new List<LocalClassifyInfo>();
        }
        #endregion

        #region 方法 public static LocalClassifyInfo GetClassify(DataType dataType, int id)
        public static LocalClassifyInfo GetClassify(DataType dataType, int id)
        {
            return GetClassifyList(dataType, true).FirstOrDefault(t => t.class_id == id);
        }
        #endregion
        
        #endregion

        #region【7】附带属性分类列表属性独立缓存

        #region 域 private static Dictionary<string, List<RendererTypeInfo>> cache_renderer
        /// <summary>
        /// 缓存Dictionary
        /// </summary>
        private static Dictionary<string, List<RendererTypeInfo>> cache_renderer;
        #endregion

        #region 方法 public static List<RendererTypeInfo> GetRendererTypeList(DataType dataType, bool isReadCache = true)
        public static List<RendererTypeInfo> GetRendererTypeList(DataType dataType, bool isReadCache = true)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return new List<RendererTypeInfo>();
            }
            
            if (cache_renderer == null)
            {
                cache_renderer = new Dictionary<string, List<RendererTypeInfo>>();
            }

            string key = GetCacheKey(dataType, "附带属性分类", true);

            if (isReadCache && cache_renderer.ContainsKey(key))
            {
                return cache_renderer[key];
            }

            #region 从服务器加载
            List<RendererTypeInfo> list = new List<RendererTypeInfo>();
            var data = MyAddApi.GetMyAddApi().GetRendererList(dataType);

            if (data.Any())
            {
                foreach (var item in data)
                {
                    // Item3 marks a system renderer. Only for those is "renderer_" added when the
                    // image key is built.
                    bool isSystemRenderer = item.Item3;

                    string imgUrl = StringUtil.CombinePath(item.Item2, isSystemRenderer ? "renderer_" : "");

                    string simpleName = item.Item2;
                    if (isSystemRenderer)
                    {
                        // Only system renderers are shortened. Names ending in "rner" or "anner"
                        // both become "renderer", and names with no matching suffix keep the full
                        // name.
                        if (simpleName.EndsWith("ndr"))
                        {
                            simpleName = "r_dr";
                        }
                        else if (simpleName.EndsWith("rner"))
                        {
                            simpleName = "renderer";
                        }
                        else if (simpleName.EndsWith("anner"))
                        {
                            simpleName = "renderer";
                        }
                    }

                    RendererTypeInfo rendererTypeInfo = new RendererTypeInfo()
                    {
                        Id = item.Item1,
                        Key = imgUrl,
                        Value = item.Item2,
                        SimpleName = simpleName,
                        IsSystemRenderer = isSystemRenderer
                    };

                    list.Add(rendererTypeInfo);
                }

                // Only a non-empty list is stored. An empty server result returns a new list each
                // time and queries again next call.
                return cache_renderer[key] = list;
            }
            return new List<RendererTypeInfo>();
            #endregion
        }
        #endregion

        #region 方法 public static void SetRendererTypeList(DataType dataType, List<RendererNode> list)
        public static void SetRendererTypeList(DataType dataType, List<RendererNode> list)
        {
            if (GlobalInfo.UserInfo == null)
            {
                return;
            }

            if (cache_renderer == null)
            {
                cache_renderer = new Dictionary<string, List<RendererTypeInfo>>();
            }

            if (list != null && list.Any())
            {
                List<RendererTypeInfo> data = new List<RendererTypeInfo>();

                foreach (var item in list)
                {
                    RendererTypeInfo info = new RendererTypeInfo()
                    {
                        Id = item.GetId(),
                        Key = item.FullName ?? item.Name,
                        Value = item.Name,
                        SimpleName = item.SimpleName ?? item.Name,
                        IsSystemRenderer = item.IsSystemRenderer
                    };

                    data.Add(info);
                }

                // This uses the same key as GetRendererTypeList, so later cached reads return this
                // list. A null or empty list leaves the cache unchanged.
                string key = GetCacheKey(dataType, "附带属性分类", true);
                cache_renderer[key] = data;
            }
        }
        #endregion
        
        #endregion

        #region【8】获取当前数据类型的关联列表
        /// <summary>
        /// 获取模块主视图模型（壳中打开的第一个 MainViewModel）
        /// </summary>
        public static MainViewModel GetMainViewModel()
        {
            var result = GlobalInfo.Service.Invoke("ShellViewModel");
            if (result.IsOk && result.Data is IEnumerable<IScreen> enumerable)
            {
                return enumerable.OfType<MainViewModel>().FirstOrDefault();
            }
            return null;
        }

        public static AppViewModel GetAppViewModel(DataType dataType)
        {
            // Returns the first view model for the type, or null when none is open.
            return GetAppViewModel().FirstOrDefault(t => t.CurrentDataType == dataType);
        }

        public static List<AppViewModel> GetAppViewModel()
        {
            // 获取所有数据类型下的VM
            HashSet<AppViewModel> list = new HashSet<AppViewModel>();
            // 添加多种类型下的VM
            var result = GlobalInfo.Service.Invoke("ShellViewModel");
            // If the shell call fails or returns something other than screens, the result is an
            // empty list.
            if (result.IsOk)
            {
                if (result.Data is IEnumerable<IScreen> enumerable)
                {
                    foreach (var item in enumerable)
                    {
                        // A section's AppViewModel is null until that section has been shown.
                        if (item is MainViewModel value && value.AppViewModel != null)
                        {
                            list.Add(value.AppViewModel);
                        }
                        if (item is AppViewModel appViewModel)
                        {
                            list.Add(appViewModel);
                        }
                    }
                }
            }

            return list.ToList();
        }
        #endregion
        
        #region【19】获取缓存图片

        /// <summary>
        /// 获取缓存图片
        /// </summary>
        public static string GetCacheImageUrl(bool isFixedSize, string url,string separator="?",bool isInspiration=false)
        {
            string cacheUrl;
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    return "";
                }

                // The query is stripped before hashing, so "a.jpg?x=1" and "a.jpg?x=2" map to the
                // same cached file. If separator is empty, the whole URL is hashed.
                if (!string.IsNullOrEmpty(separator))
                {
                    url = url.Split(new[] { separator }, StringSplitOptions.None).FirstOrDefault();
                }

                string fileName = StringUtil.GetMd5(url);
                string tempUrl = StringUtil.CombinePath(fileName, ".jpg");

                // Inspiration images keep the original file name after the hash instead of ".jpg".
                // They always go to the Flexible folder.
                if (isInspiration)
                {
                    tempUrl = StringUtil.CombinePath(fileName, Path.GetFileName(url));
                }

                cacheUrl = GetCacheImageDir(isFixedSize, isInspiration) + tempUrl;
            }
            catch (Exception ex)
            {
                // Any failure here gives "", the same result as an empty url, so callers cannot
                // tell the two cases apart.
                GlobalInfo.Log.Error(ex);
                cacheUrl = "";
            }

            return cacheUrl;
        }

        /// <summary>
        /// 获取具体程序下图片缓存文件夹
        /// </summary>
        public static string GetCacheImageDir(bool isFixedSize, bool isInspiration = false)
        {
            if (isInspiration)
            {
                isFixedSize = false;
            }

            string dirName;
            if (isFixedSize)
            {
                dirName = @"\Fixed\";
            }
            else
            {
                dirName = @"\Flexible\";
            }

            return KuCommonLibrary.AppDirectory.CacheDirectory + @"\Image" + dirName;
        }

        #endregion

        #region【20】外网搜索图片

        /// <summary>
        /// 搜索图片
        /// </summary>
        /// <param name="isOnline">是否在线</param>
        /// <param name="type">资源文件类型</param>
        /// <param name="imgUrl">图片地址</param>
        public static void SearchPicture(bool isOnline, DataType type, string imgUrl)
        {
            // The list order is the argument order of the shell command. If the command fails, the
            // cover dialog is shown instead.
            var result = GlobalInfo.Service.Invoke("SearchInternetImg", new List<object> { isOnline, type, imgUrl, false });
            if (result.IsOk)
            {
                return;
            }

            GlobalInfo.Service.Invoke("ShowCoverDialog");
        }
        #endregion
        
        #region【33】确认登录

        /// <summary>
        /// 确认登录
        /// </summary>
        public static async Task<bool> EnsureLogin()
        {
            // The check is synchronous; it is wrapped in a task for awaiting callers.
            return await Task.FromResult(GlobalInfo.UserInfo != null);
        }
        #endregion


        #region【34】打开网页

        /// <summary>
        /// 打开网页
        /// </summary>
        public static void OpenBrowserUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            IoC.Get<IBrowserService>().Open(url, null);
        }

        /// <summary>
        /// Opens the address in the system browser, or in the client's browser (OpenWithSignin
        /// included).
        /// </summary>
        public static void OpenBrowserUrl(string url, Enums.OpenBrowserType type)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            if (type == Enums.OpenBrowserType.OpenWhitSystemBrowser)
            {
                System.Diagnostics.Process.Start(url);
                return;
            }
            OpenBrowserUrl(url);
        }
        #endregion

        #region【36】判断图片是否默认图片(Task)

        /// <summary>
        /// 判断图片是否默认图片(Task)
        /// </summary>
        public static async Task<bool> PictureIsDefaultCover(string imgUrl)
        {
            // The default cover URL is resolved once and reused. If resolution fails, it stays
            // empty and the next call tries again.
            if (string.IsNullOrEmpty(defaultCoverUrl))
            {
                var result = await SyncResUtil.GetImageOssUrl(LocalManagementImageDir + @"\default_cover.jpg", false);
                if (result == null)
                {
                    return false;
                }

                // The match is by suffix, so imgUrl may be only the tail of the full URL. An empty
                // imgUrl matches.
                defaultCoverUrl = result.Item1;
            }

            // 直接获取缓存图片地址进行比较
            return defaultCoverUrl.EndsWith(imgUrl);
        }
        #endregion

        #region【37】判断图片是否默认图片(非Task，供转换器调用)
        
        /// <summary>
        /// 判断图片是否默认图片(非Task，供转换器调用)
        /// </summary>
        public static bool PictureIsDefaultCover2(string imgUrl)
        {
            // This version never resolves the URL itself. It returns false until the async version
            // has filled defaultCoverUrl.
            if (string.IsNullOrEmpty(defaultCoverUrl))
            {
                return false;
            }

            // 直接获取缓存图片地址进行比较
            return defaultCoverUrl.EndsWith(imgUrl);
        }
        #endregion

        #region【42】获取网盘File列表对应的下载链接 缓存

        /// <summary>
        /// 获取网盘File列表对应的下载链接 缓存
        /// </summary>
        public static async Task<string> GetNasResFilesCache(ThingInfo resInfo, bool isRefresh = false)
        {
            string resImageUrl = resInfo.GetEnterpriseResFullPath();
            string resFilePath = "";

            // Online resources are stored under their category string, local ones under
            // local_res_id.
            if (resInfo.IsOnline)
            {
                string resName = ResApi.GetResCategoryStr(resInfo.ResApiInfo.ll_id);
                resFilePath = GlobalData.DefaultDownloadPath + "\\" + resName;
            }
            else
            {
                resFilePath = GlobalData.DefaultDownloadPath + "\\" + resInfo.ResApiInfo.local_res_id;
            }

            // An existing file is reused unless isRefresh is set. The download URL is not checked
            // on this path.
            if (!isRefresh && File.Exists(resFilePath))
            {
                return resFilePath;
            }

            if (!StringUtil.IsNotEmpty(resImageUrl))
            {
                GlobalInfo.Tip.ShowCenterTip("文件在服务器中不存在！");
                return "";
            }

            await Task.Run(() =>
            {
                // The old file is deleted first, so the File.Exists check after the download
                // reflects this download and not a stale copy.
                CoreUtil.DeleteFile(resFilePath, true, true);
                NasUtil.CopyFile(resImageUrl, resFilePath, true);
            });

            // The download goes into the download folder. Only a file at the expected name
            // (category string or local_res_id) counts as success.
            if (!File.Exists(resFilePath))
            {
                GlobalInfo.Tip.ShowCenterTip("文件读取失败！");
                return "";
            }

            MyAddListViewModel.WriteWarningText(resFilePath);
            return resFilePath;
        }
        #endregion

        #region【45】判断是否成功连接NAS

        public static bool IsSuccessConnectNas(ScreenEx screen = null)
        {
            // The personal edition has no NAS, so it always passes.
            if (!GlobalInfo.IsEnterprise)
            {
                return true;
            }

            if (NasUtil.IsConnect)
            {
                return true;
            }
            
            // Without a screen the message goes through the global message service. With one, it
            // is shown as that screen's dialog.
            if (screen == null)
            {
                GlobalInfo.Tip.ShowCenterTip("N2001");
            }
            else
            {
                screen.ShowSnackMsg("N2001");
            }

            return false;
        }
        #endregion

        #region【48】初始化本地表
        /// <summary>
        /// 初始化本地表
        /// </summary>
        public static async Task InitMySqlTable()
        {
            // Only the enterprise edition with MySQL creates tables; every other case does
            // nothing.
            if (!GlobalInfo.IsEnterprise)
            {
                return;
            }

            if (NasUtil.IsUseMySql)
            {
                var localDbUtil = new EnterpriseMyAddMySqlDb();
                await localDbUtil.InitTable();
            }
        }
        #endregion

        #region 根据ID获取资源类型内容

        private static readonly Dictionary<int, string> resCategoryTempDict = new Dictionary<int, string>();

        public static string GetResStrByJalvoDorId(int llid)
        {
            // Results are kept for the life of the process and are never removed. Whatever ResApi
            // returns is stored, including an empty string.
            if (resCategoryTempDict.ContainsKey(llid))
            {
                return resCategoryTempDict[llid];
            }

            string str = ResApi.GetResCategoryStr(llid);
            resCategoryTempDict[llid] = str;
            return str;
        }
        #endregion
    }
}
