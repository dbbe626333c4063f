/*
 * Describes where an image came from: file name, image link, page link, page title and MD5. It
 * converts one object or a list to and from Base64-encoded UTF-8 JSON. The decoders swallow
 * errors: GetObject falls back to an instance with empty strings, and TryGetObjectList falls back
 * to an empty list. GetWebInfoByJsonStr first reads the string as one object, then as a list, and
 * picks the list entry whose MD5 matches a local file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using PelneZa;
using Newtonsoft.Json;

namespace LocalManagement.Models
{
    public class InspirationImageInfo
    {
        //文件名
        private string name;
        //图像链接
        private string url;
        //图像页链接
        private string webUrl;
        //图像页标题
        private string webTitle;
        //md5
        private string md5;

        public InspirationImageInfo(string name, string url, string webUrl, string webTitle)
        {
            Name = name;
            Url = url;
            WebUrl = webUrl;
            WebTitle = webTitle;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string WebUrl
        {
            get { return webUrl; }
            set { webUrl = value; }
        }

        public string WebTitle
        {
            get { return webTitle; }
            set { webTitle = value; }
        }

        public string MD5
        {
            get { return md5; }
            set { md5 = value; }
        }

        /// <summary>
        /// Serializes the public properties, MD5 included, so GetObject can read the result back;
        /// any exception yields "" instead of throwing.
        /// </summary>
        public string ToJsonString()
        {
            string data;
            try
            {
                string json = JsonConvert.SerializeObject(this);
                data = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
            }
            catch (Exception)
            {
                data = "";
            }
            return data;
        }

        public static string ListToJsonString(List<InspirationImageInfo> list)
        {
            try
            {
                string json = JsonConvert.SerializeObject(list);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Never returns null: bad Base64, bad JSON, or JSON that decodes to null all produce an
        /// instance whose four strings are empty.
        /// </summary>
        public static InspirationImageInfo GetObject(string str)
        {
            InspirationImageInfo info = null;
            try
            {
                byte[] bytes = Convert.FromBase64String(str);
                info = JsonConvert.DeserializeObject<InspirationImageInfo>(Encoding.UTF8.GetString(bytes));
            }
            catch (Exception)
            {
                info = null;
            }
            return info ?? new InspirationImageInfo("", "", "", "");
        }

        public static List<InspirationImageInfo> TryGetObjectList(string str)
        {
            List<InspirationImageInfo> list = new List<InspirationImageInfo>();
            try
            {
                byte[] bytes = Convert.FromBase64String(str);
                List<InspirationImageInfo> jsonList = JsonConvert.DeserializeObject<List<InspirationImageInfo>>(Encoding.UTF8.GetString(bytes));
                // Deserialization can return null (for example from JSON "null"), and AddRange
                // would throw on it.
                if (jsonList != null)
                {
                    list.AddRange(jsonList);
                }
            }
            catch (Exception)
            {
            }
            return list;
        }

        //从剪切板中的string中去匹配，获得 InspirationImageInfo 对象
        public static InspirationImageInfo GetWebInfoByJsonStr(string infoStr, string selImagePath)
        {
            if (string.IsNullOrEmpty(infoStr))
            {
                return new InspirationImageInfo("", "", "", "");
            }
            InspirationImageInfo info = GetObject(infoStr);
            // A string that encodes a list fails in GetObject, which returns the empty instance,
            // so an empty WebUrl sends control on to the list path.
            if (!string.IsNullOrEmpty(info.WebUrl))
            {
                return info;
            }
            //尝试匹配其他元素
            List<InspirationImageInfo> infoList = TryGetObjectList(infoStr);
            string imgMD5 = null;
            foreach (InspirationImageInfo item in infoList)
            {
                //读取md5可能会出现CS IO 读写错误
                Func<string> getMD5 = () => GetFileMD5(selImagePath);
                imgMD5 = NasUtil.Execute(getMD5);
                if (string.IsNullOrEmpty(imgMD5))
                {
                    continue;
                }
                // GetFileMD5 produces lowercase hex, so stored hashes in any letter case still
                // match.
                if (string.Equals(item.MD5, imgMD5, StringComparison.OrdinalIgnoreCase))
                {
                    info = item;
                    break;
                }
            }
            // With no match this is still the object from GetObject, usually the empty fallback.
            return info;
        }

        private static string GetFileMD5(string path)
        {
            using (System.Security.Cryptography.MD5 hasher = System.Security.Cryptography.MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] hash = hasher.ComputeHash(stream);
                // BitConverter gives dashed uppercase pairs such as "A1-B2"; this turns them into
                // "a1b2", 32 characters for an MD5 hash.
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }

    }
}
