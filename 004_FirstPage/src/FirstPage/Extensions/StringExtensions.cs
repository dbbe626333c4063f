using PelneZa;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace FirstPage
{
    public static class StringExtensions
    {
        /// <summary>
        /// Shows the text as the shared centre tip.
        /// </summary>
        public static void ShowMessage(this string message)
        {
            GlobalInfo.Tip.ShowCenterTip(message);
        }

        /// <summary>
        /// Base64 of the text's UTF-8 bytes.
        /// </summary>
        public static string Base64(this string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        public static string ToBase64(this byte[] bytes) => Convert.ToBase64String(bytes);

        /// <summary>
        /// The first picture a dropped piece of HTML shows, downloaded to the temp folder; null
        /// when there is none or the download fails.
        /// </summary>
        public static async Task<string> DownPageMatcher(this string html)
        {
            if (string.IsNullOrEmpty(html))
                return null;
            var match = Regex.Match(html, "<img[^>]+src\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase);
            if (!match.Success)
                return null;
            try
            {
                var url = match.Groups[1].Value;
                var extension = Path.GetExtension(new Uri(url).AbsolutePath);
                var savePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + (string.IsNullOrEmpty(extension) ? ".jpg" : extension));
                using (var http = new HttpClient())
                    File.WriteAllBytes(savePath, await http.GetByteArrayAsync(url));
                return savePath;
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error(e);
                return null;
            }
        }
    }
}
