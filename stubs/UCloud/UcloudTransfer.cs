// Stand-in for the UCloud US3 (UFile) transfer SDK (not served): listing, download and upload as plain
// US3 HTTP requests on http://<bucket>.<region><Domain>, without request signing. Only the members
// CloudRenderWindows calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace CloudRenderWindows.Upload.OssSdk.Ucloud
{
    public static class UcloudTransfer
    {
        /// <summary>Host suffix after "bucket.region"; a full base URL ("http://host:port/") is used as is.</summary>
        public static string Domain = ".ufileos.com";

        public static Action<long> downloadProgress;

        internal static string BucketUrl(string bucket, string region)
        {
            if (Domain.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                return Domain.TrimEnd('/') + "/" + bucket + "/";
            return "http://" + bucket + "." + region + Domain + "/";
        }

        /// <summary>Lists the objects under prefix; returns the US3 JSON listing (Name, Prefix, Contents...).</summary>
        public static string GetFileList(string bucket, string prefix, string region)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString(BucketUrl(bucket, region) + "?listobjects&prefix=" + Uri.EscapeDataString(prefix ?? ""));
            }
        }

        /// <summary>Downloads one object to path, reporting each block read to downloadProgress.</summary>
        public static bool DownloadFile(string bucket, string key, string region, string path, long size)
        {
            try
            {
                var request = WebRequest.Create(BucketUrl(bucket, region) + key.TrimStart('/'));
                using (var response = request.GetResponse())
                using (var input = response.GetResponseStream())
                using (var output = File.Create(path))
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        downloadProgress?.Invoke(read);
                    }
                }
                return new FileInfo(path).Length == size || size <= 0;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public class MultiUploader
        {
            private readonly string _localPath;
            private readonly string _storePath;

            public Action<int> uploadProgress;

            public MultiUploader(string localPath, string storePath, long taskId, string measureType, object state)
            {
                _localPath = localPath;
                _storePath = storePath;
            }

            /// <summary>Uploads the local file to storePath ("bucket/key"); urls gets the object URL.</summary>
            public bool MUpload(out List<string> urls, int timeout)
            {
                urls = new List<string>();
                string store = (_storePath ?? "").TrimStart('/');
                int slash = store.IndexOf('/');
                if (slash <= 0)
                    return false;
                string url = BucketUrl(store.Substring(0, slash), "") + store.Substring(slash + 1);
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "PUT";
                    if (timeout > 0)
                        request.Timeout = timeout;
                    using (var input = File.OpenRead(_localPath))
                    {
                        request.ContentLength = input.Length;
                        using (var output = request.GetRequestStream())
                        {
                            var buffer = new byte[81920];
                            long sent = 0;
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                output.Write(buffer, 0, read);
                                sent += read;
                                uploadProgress?.Invoke((int)(sent * 100 / Math.Max(1, input.Length)));
                            }
                        }
                    }
                    using (request.GetResponse())
                    {
                    }
                    urls.Add(url);
                    return true;
                }
                catch (WebException)
                {
                    return false;
                }
            }
        }
    }
}
