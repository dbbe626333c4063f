/*
 * Keeps process-wide static caches that are filled on first use and then reused: two resource
 * lists read from LibraryOperator with a state filter, a fixed lookup table of version strings,
 * and mod and light-style entries parsed from the JSON returned by StyleHelper.GetModelVersion.
 * The download list can be forced to reload, appended to, filtered by id or dropped, and objLock1
 * is held while it is replaced or changed; objLock2 is held while the user list is loaded. Text
 * fields from the feed are passed through CodingHelper.Base64Decode and turned into strings with
 * Encoding.Default. KeyDown is a separate helper that runs an action when a key event matches a
 * configured key and up to two modifiers.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PelneZa.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using PelneZa.Models.DataBase;
using PelneZa.Options.ViewModels;

namespace PelneZa
{
    /// <summary>
    /// 存储并读写的数据
    /// </summary>
    public abstract class CacheData
    {
        /// <summary>
        /// 当前活动资源列表
        /// </summary>
        private static List<LLRes> _liteloaderResList;

        /// <summary>
        /// 本地资源列表
        /// </summary>
        private static List<LLUserRes> _userResLst;

        /// <summary>
        /// 手机版名称查询
        /// </summary>
        private static Dictionary<string, string> _mobileResDic;

        /// <summary>
        /// 读取更新资源列表,线程锁
        /// </summary>
        public static object objLock1 = new object();

        /// <summary>
        /// 读取更新本地资源列表,线程锁
        /// </summary>
        public static object objLock2 = new object();

        /// <summary>
        /// 模组下载模式列表
        /// </summary>
        private static List<ModelStyleResult> _modelStyleResults;

        /// <summary>
        /// 超级模组下载模式列表
        /// </summary>
        private static List<ModelStyleResult> _superModelStyleResults;

        /// <summary>
        /// 留影版本号
        /// </summary>
        private static LightInfoResult _lightVersion;

        /// <summary>
        /// 获取下载列表
        /// </summary>
        /// <param name="IsRef">强制刷新</param>
        public static List<LLRes> GetDownloadResLst(Boolean IsRef = false)
        {
            // With IsRef true the list is always reloaded. With false it is reloaded only when it
            // was never loaded, was cleared, or holds no entries, so an empty query result makes
            // every later call query again.
            switch (IsRef)
            {
                case true:
                case false when _liteloaderResList == null || _liteloaderResList.Count <= 0:
                    lock (objLock1)
                    {
                        _liteloaderResList = new List<LLRes>();
                        // Only entries whose ResState is exactly "online" are kept.
                        _liteloaderResList =
                            LibraryOperator.FindArray<LLRes>(o => o.ResState == "online");
                    }
                    break;
            }


            // The cached instance itself is returned, not a copy, so until the field is replaced,
            // later AddDownloadResLst or RemoveRes changes show up in a list a caller already
            // holds.
            return _liteloaderResList;
        }

        /// <summary>
        /// 添加下载列表
        /// </summary>
        public static void AddDownloadResLst(LLRes res)
        {
            lock (objLock1)
            {
                // A never-loaded list is filled first so the new entry joins the loaded ones.
                // GetDownloadResLst takes objLock1 again, which works because a C# lock is
                // re-entrant on the same thread. A loaded but empty list is not reloaded here, and
                // after the add its Count of 1 stops GetDownloadResLst from reloading it.
                if (_liteloaderResList == null)
                {
                    GetDownloadResLst();
                }

                _liteloaderResList.Add(res);
            }
        }

        /// <summary>
        /// 移除下载资源
        /// </summary>
        public static void RemoveRes(Int32 llid)
        {
            lock (objLock1)
            {
                // Removes every entry with the given LLId, duplicates included; if the list was
                // never loaded or was cleared, nothing happens.
                _liteloaderResList?.RemoveAll(o => o.LLId == llid);
            }
        }

        /// <summary>
        /// 清空下载列表
        /// </summary>
        public static void ClearDownloadRess()
        {
            lock (objLock1)
            {
                // Setting the field to null rather than emptying it makes the next
                // GetDownloadResLst call reload from LibraryOperator; AddDownloadResLst also
                // reloads before appending.
                _liteloaderResList = null;
            }
        }

        /// <summary>
        /// 获取下载用户列表
        /// </summary>
        public static List<LLUserRes> GetDownloadUserResLst()
        {
            // There is no forced refresh for this list, so it is loaded again only while it is
            // null or empty.
            switch (_userResLst)
            {
                case null:
                case { Count: <= 0 }:
                    lock (objLock2)
                    {
                        // Only entries whose ResState is exactly "pass" are kept.
                        _userResLst = LibraryOperator.FindArray<LLUserRes>(o => o.ResState == "pass");
                    }

                    break;
            }

            return _userResLst;
        }

        /// <summary>
        /// 获取mc列表
        /// </summary>
        public static Dictionary<string, string> GetMobileRes()
        {
            // Built on the first call and kept, so every later call returns the same dictionary
            // instance and a change made through it is seen by all callers. Lookups use the
            // default string comparer, an exact case-sensitive match, so "2.1.0" and
            // "2.1.0-preview02" are separate keys.
            return _mobileResDic ?? (_mobileResDic = new Dictionary<string, string>
            {
                {"1.2.3-2.8.6", "1.1.2-2.3.24"},
                {"1.3.2-2.0.0", "1.2.3-2.4.12"},
                {"1.4.0-2.0.0", "1.2.3-2.7.3"},
                {"1.3.0", "1.2.3-2.8.6"},
                {"1.4.0", "1.2.3-3.0.0"},
                {"1.5.2", "1.2.3-3.1.0"},
                {"1.6.0", "1.2.3-4.0.1"},
                {"1.7.1", "1.2.3-5.0.1"},
                {"1.7.2", "1.2.3-6.0.1"},
                {"1.8.2", "1.2.3-7.6.0"},
                {"1.8.3", "1.2.3-8.3.0"},
                {"1.8.4", "1.2.3-9.1.0"},
                {"1.8.5", "1.2.3"},
                {"2.1.0", "1.4.0-10.2.0"},
                {"2.1.0-preview02", "1.4.2-10.3.0"},
                {"2.1.0-preview05", "1.4.2-10.5.0"},
                {"2.2.0", "1.4.2-10.8.0"},
                {"2.3.1", "1.4.2-12.13.0"},
                {"3.0.0", "1.5.0-13.23.0"},
                {"3.1.0", "1.5.0-17.27.0"},
                {"3.1.3", "1.5.0-17.34.0"},
                {"3.1.4", "1.5.0-19.5.0"},
                {"3.5.0", "1.5.0-21.6.0"},
                {"3.5.4", "1.5.0-24.7.0"},
                {"3.5.5", "1.5.0-24.9.0"},
                {"4.0.0", "1.6.0-26.13.0"},
                {"4.0.1", "1.6.0-26.15.0"},
                {"4.0.2", "1.6.0-28.25.0"},
                {"4.0.4", "1.6.0-28.29.0"},
                {"5.0.0", "1.7.0-30.3.0"},
                {"5.0.1", "1.7.0-31.5.0"},
                {"5.0.2", "1.7.0-32.2.0"},
                {"5.9.0", "1.7.0-34.5.0"},
                {"5.10.0", "1.7.0-36.4.0"},
                {"5.11.0", "1.8.0-36.4.0"}
            });
        }

        /// <summary>
        /// 获取模组列表
        /// </summary>
        public static async Task<List<ModelStyleResult>> GetModelStyle()
        {
            // The feed is fetched only while the cache is null or empty. A missing common_mod
            // leaves one entry, so the feed is not fetched again; a present but empty array leaves
            // the list empty, so the next call fetches again.
            switch (_modelStyleResults)
            {
                case null:
                case { Count: <= 0 }:
                    JToken value = await StyleHelper.GetModelVersion();
                    // The explicit cast needs "common_mod" to be a JSON array or absent; absent
                    // gives null and leads to the else branch.
                    JArray js = (JArray) value["common_mod"];
                    _modelStyleResults = new List<ModelStyleResult>();
                    if (js != null)
                    {
                        foreach (JToken item in js)
                        {
                            ModelStyleResult modelStyleResult = new ModelStyleResult();
                            // An "ok" item with both a data object and data.stable gets its fields
                            // decoded. An "ok" item missing either is skipped by continue. An item
                            // with any other state falls out of the switch and is added as an
                            // empty ModelStyleResult, so it still takes a slot in the list.
                            switch ((string) item["state"])
                            {
                                case "ok" when item["data"] is JToken value0 && value0["stable"] is JToken value1:
                                    // CodingHelper.Base64Decode yields bytes, and Encoding.Default
                                    // turns them into the string, so the text depends on the
                                    // runtime's default encoding.
                                    modelStyleResult.Author = Encoding.Default.GetString(
                                        CodingHelper.Base64Decode((string) value0["author"]));
                                    modelStyleResult.Abstract = Encoding.Default.GetString(
                                        CodingHelper.Base64Decode((string) value0["abstract"]));
                                    // zipUrl, version, updateLog and coreZipUrl come from
                                    // data.stable, while author, abstract and name come from data
                                    // itself.
                                    modelStyleResult.StableZipUrl =
                                        Encoding.Default.GetString(
                                            CodingHelper.Base64Decode((string) value1["zipUrl"]));
                                    modelStyleResult.StableVersion =
                                        Encoding.Default.GetString(
                                            CodingHelper.Base64Decode((string) value1["version"]));
                                    modelStyleResult.StableUpdateLog =
                                        Encoding.Default.GetString(
                                            CodingHelper.Base64Decode((string) value1["updateLog"]));
                                    modelStyleResult.StableCoreZipUrl =
                                        Encoding.Default.GetString(
                                            CodingHelper.Base64Decode((string) value1["coreZipUrl"]));
                                    modelStyleResult.Name =
                                        Encoding.Default.GetString(CodingHelper.Base64Decode((string) value0["name"]));
                                    break;
                                case "ok":
                                    continue;
                            }

                            _modelStyleResults.Add(modelStyleResult);
                        }
                    }
                    else
                    {
                        // With common_mod absent the cache holds one empty entry, so Count is 1
                        // and later calls return it without fetching.
                        ModelStyleResult modelStyleResult = new ModelStyleResult();
                        _modelStyleResults.Add(modelStyleResult);
                    }


                    break;
            }

            return _modelStyleResults;
        }

        /// <summary>
        /// 获取超级模组列表
        /// </summary>
        public static async Task<List<ModelStyleResult>> GetSuStyle()
        {
            // Same fetch and parse as GetModelStyle, but reads the "super_mod" array into its own
            // cache, so each method calls GetModelVersion on its own.
            switch (_superModelStyleResults)
            {
                case null:
                case { Count: <= 0 }:
                    JToken value = await StyleHelper.GetModelVersion();
                    JArray js = (JArray) value["super_mod"];
                    _superModelStyleResults = new List<ModelStyleResult>();
                    if (js != null)
                    {
                        foreach (JToken item in js)
                        {
                            ModelStyleResult modelStyleResult = new ModelStyleResult();
                            switch ((string) item["state"])
                            {
                                case "ok" when item["data"] is JToken value0 && value0["stable"] is JToken value1:
                                    modelStyleResult.Author = Encoding.Default.GetString(CodingHelper.Base64Decode((string) value0["author"]));
                                    modelStyleResult.Abstract = Encoding.Default.GetString(CodingHelper.Base64Decode((string) value0["abstract"]));
                                    modelStyleResult.StableZipUrl =
                                        Encoding.Default.GetString(CodingHelper.Base64Decode((string) value1["zipUrl"]));
                                    modelStyleResult.StableVersion =
                                        Encoding.Default.GetString(CodingHelper.Base64Decode((string) value1["version"]));
                                    modelStyleResult.StableUpdateLog =
                                        Encoding.Default.GetString(CodingHelper.Base64Decode((string) value1["updateLog"]));
                                    modelStyleResult.StableCoreZipUrl =
                                        Encoding.Default.GetString(CodingHelper.Base64Decode((string) value1["coreZipUrl"]));
                                    modelStyleResult.Name = Encoding.Default.GetString(CodingHelper.Base64Decode((string) value0["name"]));
                                    break;
                                case "ok":
                                    continue;
                            }

                            _superModelStyleResults.Add(modelStyleResult);
                        }
                    }
                    else
                    {
                        // As in GetModelStyle, a missing super_mod leaves a single empty entry
                        // that counts as filled.
                        ModelStyleResult modelStyleResult = new ModelStyleResult();
                        _superModelStyleResults.Add(modelStyleResult);
                    }


                    break;
            }

            return _superModelStyleResults;
        }

        /// <summary>
        /// 获取留影版本
        /// </summary>
        public static async Task<LightInfoResult> GetLightStyle()
        {
            // The cache is considered filled once it is non-null. That includes the "获取中..."
            // placeholder used when "light_mod" is missing, which is kept so the feed is not
            // fetched again. When the feed returns null, the placeholder is returned but not kept.
            switch (_lightVersion)
            {
                case null:
                    JToken value = await StyleHelper.GetModelVersion();
                    // The object is created before the feed is checked, so every branch below
                    // fills this same instance.
                    _lightVersion = new LightInfoResult();
                    if (value != null)
                    {
                        JToken data = value["light_mod"];
                        if (data != null)
                        {
                            // Every field except DataSource is read from the nested "data" object;
                            // DataSource comes from "data_source" beside it.
                            _lightVersion.Name = Encoding.Default.GetString(
                                CodingHelper.Base64Decode((string) data["data"]["name"]));
                            _lightVersion.SupportVersion = Encoding.Default.GetString(
                                CodingHelper.Base64Decode((string) data["data"]["support_ver"]));
                            // The two version numbers are read with the JToken int cast instead of
                            // being decoded, and the placeholder branches set both to 0.
                            _lightVersion.LVersion = (int) data["data"]["version"];
                            _lightVersion.SupportLVersion = (int) data["data"]["support_mod_ver"];
                            _lightVersion.ZipUrl = Encoding.Default.GetString(
                                CodingHelper.Base64Decode((string) data["data"]["zipUrl"]));
                            _lightVersion.Author = Encoding.Default.GetString(
                                CodingHelper.Base64Decode((string) data["data"]["author"]));
                            _lightVersion.DataSource =
                                Encoding.Default.GetString(
                                    CodingHelper.Base64Decode((string) data["data_source"]));
                        }
                        else
                        {
                            _lightVersion.Name = "获取中...";
                            _lightVersion.SupportVersion = "获取中...";
                            _lightVersion.LVersion = (int) 0;
                            _lightVersion.SupportLVersion = (int) 0;
                            _lightVersion.ZipUrl = "获取中...";
                            _lightVersion.Author = "获取中...";
                            _lightVersion.DataSource = "获取中...";
                        }
                    }
                    else
                    {
                        _lightVersion.Name = "获取中...";
                        _lightVersion.SupportVersion = "获取中...";
                        _lightVersion.LVersion = (int) 0;
                        _lightVersion.SupportLVersion = (int) 0;
                        _lightVersion.ZipUrl = "获取中...";
                        _lightVersion.Author = "获取中...";
                        _lightVersion.DataSource = "获取中...";
                        LightInfoResult placeholder = _lightVersion;
                        _lightVersion = null;
                        return placeholder;
                    }


                    break;
            }

            return _lightVersion;
        }
        
        /// <summary>
        /// 键盘方法
        /// </summary>
        public static void KeyDown(object sender,KeyEventArgs e,Mapkeys  keys,Action action)
        {
            // ImpSetKey must hold at least one key, because its first entry is read before the
            // count is checked. The count then decides how many ImpSetModifierKey entries are
            // read, one fewer than the count, so that list needs at least that many.
            var isKeyDown = e.Key == keys.ImpSetKey[0];
            switch (keys.ImpSetKey.Count)
            {
                case 1 when isKeyDown:
                    
                    action();
                    break;
                // Modifiers is a flags value, so the AND test only asks that the configured
                // modifier be held, and extra held modifiers do not block a match. For example,
                // with an ImpSetKey count of 2, the key S and the modifier Control, pressing
                // Ctrl+Shift+S still runs the action.
                case 2 when isKeyDown  && (e.KeyboardDevice.Modifiers & keys.ImpSetModifierKey[0]) != 0:
                    action();
                    break;
                // Both configured modifiers must be held along with the key. A count above 3
                // matches no case, so the action is not run.
                case 3 when isKeyDown && (e.KeyboardDevice.Modifiers & keys.ImpSetModifierKey[0]) != 0 &&
                            (e.KeyboardDevice.Modifiers & keys.ImpSetModifierKey[1]) != 0:
                    action();
                    break;
            }
        }
    }
}
