// Stand-in for the Tencent COS transfer wrapper (the COS SDK is not served): an upload is a plain HTTP PUT
// of the file to https://<bucket>.cos.<region>.myqcloud.com/<key> (or to Endpoint when set), without
// request signing; a listing is a GET of the bucket with ?prefix= and a download a GET of the object.
// Only the members CloudRenderWindows calls.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using COSXML.Model.Tag;

namespace PelneZa.Business
{
    public class TencentTransfer
    {
        /// <summary>Base URL used instead of the COS host when set (e.g. "http://127.0.0.1:8080/").</summary>
        public static string Endpoint;

        private readonly string _bucket;
        private readonly string _region;

        internal Action<int, long> Progress;
        internal string Key;

        public TencentTransfer(string bucket, string region)
        {
            _bucket = bucket;
            _region = region;
        }

        internal string BaseUrl => string.IsNullOrEmpty(Endpoint)
            ? "https://" + _bucket + ".cos." + _region + ".myqcloud.com/"
            : Endpoint.TrimEnd('/') + "/" + _bucket + "/";

        public void SetProgress(Action<int, long> progress)
        {
            Progress = progress;
        }

        /// <summary>Starts an upload to key; the stand-in only remembers the key.</summary>
        public bool InitMultiUpload(string key)
        {
            Key = (key ?? "").TrimStart('/');
            return Key.Length > 0;
        }

        /// <summary>Called with the bytes received so far while TransitDataDownload runs.</summary>
        public Action<long> TransferProgressChangedHandler;

        /// <summary>Lists the objects under prefix (COS ListBucket XML: Contents/Key, Contents/Size).</summary>
        public ListBucket ListObjects(string prefix)
        {
            var result = new ListBucket();
            using (var client = new WebClient())
            {
                var xml = XDocument.Parse(client.DownloadString(BaseUrl + "?prefix=" + Uri.EscapeDataString(prefix ?? "")));
                foreach (var item in xml.Descendants().Where(e => e.Name.LocalName == "Contents"))
                {
                    result.contentsList.Add(new ListBucket.Contents
                    {
                        key = item.Elements().FirstOrDefault(e => e.Name.LocalName == "Key")?.Value,
                        size = long.TryParse(item.Elements().FirstOrDefault(e => e.Name.LocalName == "Size")?.Value, out long size) ? size : 0
                    });
                }
            }
            return result;
        }

        /// <summary>Downloads the object key to localDir + relativePath; false when the request fails.</summary>
        public async Task<bool> TransitDataDownload(string key, string localDir, string relativePath)
        {
            string path = Path.Combine(localDir, relativePath);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                var request = WebRequest.Create(BaseUrl + key.TrimStart('/'));
                using (var response = await request.GetResponseAsync())
                using (var input = response.GetResponseStream())
                using (var output = File.Create(path))
                {
                    var buffer = new byte[81920];
                    long total = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read);
                        total += read;
                        TransferProgressChangedHandler?.Invoke(total);
                    }
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Downloads the render-bucket object key (AliyunTransfer.BucketUrl) to fileName.</summary>
        public static async Task DownLoadFile(string key, string fileName, System.Threading.CancellationTokenSource tokenSource)
        {
            using (var client = new WebClient())
            {
                if (tokenSource != null)
                {
                    tokenSource.Token.Register(client.CancelAsync);
                }
                await client.DownloadFileTaskAsync(new Uri(AliyunTransfer.BucketUrl + key.TrimStart('/')), fileName);
            }
        }
    }
}
