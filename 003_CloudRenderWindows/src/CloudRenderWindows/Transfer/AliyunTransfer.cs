// Stand-in for the Aliyun OSS transfer wrapper used by the 3x upload: the state it keeps between calls
// (current task id, upload id, render bucket, current download). Uploads go through TaskCompletion; a
// listing is a plain GET of the bucket with ?prefix= (OSS ListBucketResult XML: Contents/Key, Contents/Size).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace PelneZa.Business
{
    public static class AliyunTransfer
    {
        /// <summary>Base URL of the OSS endpoint (e.g. "https://oss-cn-hangzhou.aliyuncs.com/").</summary>
        public static string Endpoint = "https://oss-cn-hangzhou.aliyuncs.com/";

        public static long taskId;

        public static string renderUploadId = string.Empty;

        public static long downloadTaskId;

        public static long downloadTotleSize;

        public static readonly StorageInfo Storage = new StorageInfo();

        public class StorageInfo
        {
            public string renderBucket = "render";
        }

        internal static string BucketUrl => Endpoint.TrimEnd('/') + "/" + Storage.renderBucket + "/";

        /// <summary>Keys of the objects under prefix; totalSize gets the sum of their sizes.</summary>
        public static List<string> GetContentKey(string prefix, ref long totalSize)
        {
            var keys = new List<string>();
            using (var client = new WebClient())
            {
                var xml = XDocument.Parse(client.DownloadString(BucketUrl + "?prefix=" + Uri.EscapeDataString(prefix ?? "")));
                foreach (var item in xml.Descendants().Where(e => e.Name.LocalName == "Contents"))
                {
                    keys.Add(item.Elements().First(e => e.Name.LocalName == "Key").Value);
                    totalSize += long.TryParse(item.Elements().FirstOrDefault(e => e.Name.LocalName == "Size")?.Value, out long size) ? size : 0;
                }
            }
            return keys;
        }
    }
}
