using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Panorama.Utils
{
    /// <summary>
    /// HTTP calls of the personal panorama API: JSON bodies posted to the Backstage endpoints,
    /// and a multipart upload that reports its progress. A request that can't be sent gives null.
    /// </summary>
    public static class HttpTool
    {
        static readonly HttpClient client = new HttpClient();

        public static async Task<string> PostAsync(string url, string json = null)
        {
            try
            {
                var content = new StringContent(json ?? string.Empty, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception e) when (PelneZa.ApiClient.SendFailed(e))
            {
                return null;
            }
        }

        public static async Task<string> GetAsync(string url)
        {
            try
            {
                var response = await client.GetAsync(url);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception e) when (PelneZa.ApiClient.SendFailed(e))
            {
                return null;
            }
        }

        public static async Task<string> PostWithProgress(string url, HttpContent content, Action<UploadProgress> progress)
        {
            try
            {
                var response = await client.PostAsync(url, new ProgressContent(content, progress));
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception e) when (PelneZa.ApiClient.SendFailed(e))
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the wrapped content in blocks and reports the bytes written after each block.
        /// </summary>
        class ProgressContent : HttpContent
        {
            readonly HttpContent inner;
            readonly Action<UploadProgress> progress;

            public ProgressContent(HttpContent inner, Action<UploadProgress> progress)
            {
                this.inner = inner;
                this.progress = progress;
                foreach (var header in inner.Headers)
                    Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                var bytes = await inner.ReadAsByteArrayAsync();
                long sent = 0;
                while (sent < bytes.Length)
                {
                    int count = (int)Math.Min(4096, bytes.Length - sent);
                    await stream.WriteAsync(bytes, (int)sent, count);
                    sent += count;
                    progress?.Invoke(new UploadProgress(sent, bytes.Length));
                }
            }

            protected override bool TryComputeLength(out long length)
            {
                length = -1;
                return false;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    inner.Dispose();
                base.Dispose(disposing);
            }
        }
    }

    public class UploadProgress
    {
        public UploadProgress(long bytesTransferred, long totalBytesToTransfer)
        {
            BytesTransferred = bytesTransferred;
            TotalBytesToTransfer = totalBytesToTransfer;
        }

        public long BytesTransferred { get; }

        public long TotalBytesToTransfer { get; }

        /// <summary>
        /// Percent sent, 0 to 100.
        /// </summary>
        public double Progress => TotalBytesToTransfer == 0 ? 100 : Math.Round(BytesTransferred * 100.0 / TotalBytesToTransfer, 0);
    }

    public static class NumberExtensions
    {
        public static int ToInt32(this long value)
        {
            return Convert.ToInt32(value);
        }
    }
}
