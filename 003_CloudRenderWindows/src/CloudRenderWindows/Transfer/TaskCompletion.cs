// Stand-in for the storage upload helpers (the COS/OSS SDKs are not served): each upload is a plain HTTP
// PUT of the whole file, read in 5 MB parts so progress is reported per part. Only the members
// CloudRenderWindows calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace PelneZa.Business
{
    public static class TaskCompletion
    {
        private const int PartSize = 5 * 1024 * 1024;

        /// <summary>Uploads localPath to the transfer's key; returns (key, part ETags, success).</summary>
        public static Tuple<string, List<string>, bool> MultiUpload(TencentTransfer transfer, string localPath, object state, string storePath)
        {
            var parts = new List<string>();
            bool ok = Put(transfer.BaseUrl + transfer.Key, localPath, (n, size) => transfer.Progress?.Invoke(n, size), parts);
            return new Tuple<string, List<string>, bool>(transfer.Key, parts, ok);
        }

        public static bool MultipartNoChunk(string localPath, long taskId, string uploadId, string bucket, Action<object, object> progress, object state)
        {
            return Put(OssUrl(bucket, taskId, localPath), localPath, null, new List<string>());
        }

        public static bool MutlipartWithChunk(string localPath, string uploadId, long taskId, string bucket, Action<object, object> progress, object state)
        {
            return Put(OssUrl(bucket, taskId, localPath), localPath, (n, size) => progress?.Invoke(n, size), new List<string>());
        }

        private static string OssUrl(string bucket, long taskId, string localPath)
        {
            return AliyunTransfer.Endpoint.TrimEnd('/') + "/" + bucket + "/" + taskId + "/" + Path.GetFileName(localPath);
        }

        private static bool Put(string url, string localPath, Action<int, long> progress, List<string> parts)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "PUT";
                request.AllowWriteStreamBuffering = false;
                using (var input = File.OpenRead(localPath))
                {
                    request.ContentLength = input.Length;
                    using (var output = request.GetRequestStream())
                    {
                        var buffer = new byte[PartSize];
                        int read;
                        int number = 0;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            progress?.Invoke(++number, read);
                        }
                    }
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    parts.Add(response.Headers["ETag"] ?? string.Empty);
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
