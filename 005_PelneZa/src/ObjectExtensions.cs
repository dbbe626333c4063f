using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PelneZa
{
    /// <summary>
    /// 常用扩展方法：JSON、参数串、数值转换、集合
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// 对象转 JSON
        /// </summary>
        public static string ToJson(this object obj) => JsonConvert.SerializeObject(obj);

        /// <summary>
        /// JSON 转对象，无法解析时为 default
        /// </summary>
        public static T JsonTo<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default;
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Warn("JSON 解析失败：" + json, e);
                return default;
            }
        }

        /// <summary>
        /// 对象的公共属性（或字典项）转成 a=1&amp;b=2
        /// </summary>
        public static string ToParamString(this object obj)
        {
            if (obj == null)
                return "";
            if (obj is string s)
                return s;
            return string.Join("&", ApiClient.ToPairs(obj).Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        /// <summary>
        /// 在地址后加上对象的参数串
        /// </summary>
        public static string ToParamString(this string url, object obj)
        {
            var query = obj.ToParamString();
            if (string.IsNullOrEmpty(query))
                return url;
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        public static int ToInt32(this object obj)
        {
            if (obj == null || obj is DBNull)
                return 0;
            if (obj is string s)
                return s.ToInt32();
            try
            {
                return Convert.ToInt32(obj, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        public static int ToInt32(this string str)
        {
            return int.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : 0;
        }

        public static double ToDouble(this object obj)
        {
            if (obj == null || obj is DBNull)
                return 0;
            if (obj is string s)
                return s.ToDouble();
            try
            {
                return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        public static double ToDouble(this string str)
        {
            return double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : 0;
        }

        public static bool IsEmpty(this string str) => string.IsNullOrEmpty(str);

        public static bool IsNullOrEmptyThis(this string str) => string.IsNullOrEmpty(str);

        public static bool IsNotNullOrEmptyThis(this string str) => !string.IsNullOrEmpty(str);

        public static bool IsEmpty(this IntPtr ptr) => ptr == IntPtr.Zero;

        public static bool IsSame(this IntPtr ptr, IntPtr other) => ptr == other;

        /// <summary>
        /// null 转为空串
        /// </summary>
        public static string AsSafeString(this object obj) => obj?.ToString() ?? "";

        public static string TryGetStr(this Dictionary<string, object> dict, string key)
        {
            if (dict != null && key != null && dict.TryGetValue(key, out var value) && value != null)
                return value.ToString();
            return "";
        }

        public static string ConvertListToString(this List<string> list, string separator = ",")
        {
            return list == null ? "" : string.Join(separator, list);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// 下载地址的内容；jsessionId 不为空时带上 JSESSIONID，autoSwitchSSL 时 https 失败后改用 http 再试；失败时为 null
        /// </summary>
        public static byte[] DownloadByte(this string url, string jsessionId = null, bool autoSwitchSSL = false)
        {
            using (var client = new System.Net.WebClient())
            {
                if (!string.IsNullOrEmpty(jsessionId))
                    client.Headers.Add(System.Net.HttpRequestHeader.Cookie, "JSESSIONID=" + jsessionId);
                try
                {
                    return client.DownloadData(url);
                }
                catch (System.Net.WebException) when (autoSwitchSSL && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    return client.DownloadData("http://" + url.Substring("https://".Length));
                }
                catch (System.Net.WebException e)
                {
                    GlobalInfo.Log.Warn("下载失败：" + url, e);
                    return null;
                }
            }
        }

        /// <summary>
        /// 记录异常到日志
        /// </summary>
        public static void AddErrorLog(this Exception e, string message = null)
        {
            GlobalInfo.Log.Error(message ?? e.Message, e);
        }
    }
}
