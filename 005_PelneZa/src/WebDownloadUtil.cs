/*
 * Fetches web images and files in several ways and, further down, declares user32 imports for
 * finding, showing and messaging windows. GetImagePathByHtml pulls the first img src out of HTML
 * and saves it to a temp path. The numbered DownloadImageAsync variants read the bytes, some hand
 * them to LycShareHelper.LycAnalyzeReduceSize with a target size, then write the file. Most
 * download methods catch and log with NLog, but GetWebFileLength and DownloadImageAsByte let
 * exceptions reach the caller. Win32Api wraps SendMessage so a string travels inside a
 * Win32DataStruct and can be read back from the receiving lParam.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace PelneZa
{

    public abstract partial class WebDownloadUtil
    {
        /// <summary>
        /// Gives three distinct results: null when the HTML holds no usable img src, string.Empty
        /// when the download of the first src fails, or the temp file path on success. Only the
        /// first URL is ever fetched.
        /// </summary>
        public static async Task<string> GetImagePathByHtml(string sHtmlText)
        {
            List<string> imgs = GetImageUrls(sHtmlText);
            if (imgs.Count > 0)
            {
                return await DownloadToTempFileAsync(imgs[0]);
            }
            return null;
        }
        private static List<string> GetImageUrls(string content)
        {
            List<string> tic = new List<string>();
            // Null or empty input yields an empty list, so the caller sees Count 0 and returns
            // null.
            if (string.IsNullOrEmpty(content))
            {
                return tic;
            }
            // Matches only when src is the first attribute after img, is written in lower case and
            // uses double quotes. For example, <img src="a.png"> yields a.png, but <img class="x"
            // src="a.png"> and <IMG SRC="a.png"> yield nothing. The lazy group stops at the first
            // closing quote.
            var regex = new Regex(@"<img\s+\bsrc=""(.*?)""");
            var matchResult = regex.Matches(content);
            foreach (Match match in matchResult)
            {
                // An empty src="" still matches the pattern, so it is filtered out here.
                if (!string.IsNullOrEmpty(match.Groups[1].Value))
                {
                    tic.Add(match.Groups[1].Value);
                }
            }
            return tic;
        }
        private static async Task<string> DownloadToTempFileAsync(String url)
        {
            try
            {
                var client = new WebClient();
                String extension = Path.GetExtension(new Uri(url).AbsolutePath);
                String tempPath = CommonUtil.GetRandomLocalTempPath + extension;
                // The path is returned only after the download task completes.
                await client.DownloadFileTaskAsync(new Uri(url), tempPath); return tempPath;
            }
            catch (Exception ex)
            {
                // Any failure, including a malformed URL thrown by the Uri constructor, is logged
                // at Debug and turned into string.Empty rather than null.
                var logger = NLog.LogManager.GetCurrentClassLogger();
                logger.Log(NLog.LogLevel.Debug, ex, "IgnoredException Level: GetRandomLocalImage");
            }
            return string.Empty;
        }
        /// <summary>
        /// Null or empty input returns -1 without any request. Otherwise a default GET is sent and
        /// ContentLength is returned only for status 200. A 2xx status other than 200 gives -1, and
        /// ContentLength is itself -1 when the server sends no length. Errors raised by
        /// GetResponse, such as 4xx or 5xx WebExceptions, propagate to the caller.
        /// </summary>
        public static long GetWebFileLength(string fileUrl, string referer = "https://learn.example/")
        {
            long length = -1L;
            if (string.IsNullOrEmpty(fileUrl))
            {
                return -1;
            }
            Uri uri = new Uri(fileUrl);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            // The default referer is sent unless the caller supplies another.
            request.Referer = referer;
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            HttpStatusCode statusCode = response.StatusCode;
            if (statusCode == HttpStatusCode.OK)
            {
                length = response.ContentLength;
            }
            response.Close();
            return length;
        }
        /// <summary>
        /// First attempt sends the URL itself as Referer plus a mobile User-Agent. On any failure
        /// it waits one second and retries once with only the Referer. It returns false only after
        /// both attempts fail.
        /// </summary>
        public static async Task<bool> DownloadImageAsync(string downUrl, string imgSavePath)
        {
            try
            {
                WebClient webClient = new WebClient();
                string uaTestStr = "Dalvik/2.1.0 (Linux; U; Android 5.1.1; vivo X7 Build/LMY47V)";
                webClient.Headers.Add("Referer", downUrl);
                webClient.Headers.Add("User-Agent", uaTestStr);
                await webClient.DownloadFileTaskAsync(new Uri(downUrl), imgSavePath);
                return true;
            }
            catch (Exception exception)
            {
                NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Debug, exception, "IgnoredException Level: DownloadImageAsync");
                // The one-second pause runs before the single retry, so a failing call takes at
                // least that long.
                await Task.Delay(1000);
                try
                {
                    WebClient webClient = new WebClient();
                    webClient.Headers.Add("Referer", downUrl);
                    await webClient.DownloadFileTaskAsync(new Uri(downUrl), imgSavePath);
                    return true;
                }
                catch (Exception e)
                {
                    NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Debug, e, "IgnoredException Level: SystemLogger");
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads the whole response body into memory through CommonUtil.GetBuffer. There is no
        /// catch, so timeouts and HTTP errors propagate. WebRequest.Timeout is in milliseconds.
        /// </summary>
        public static Byte[] DownloadImageAsByte(string downUrl)
        {
            WebRequest request = WebRequest.Create(downUrl);
            request.Method = "GET";
            request.Timeout = WebDownloadHelperUtils.WebClientTimeout;
            using var response = request.GetResponse();
            byte[] notImagekk;
            using var notImageStream = response.GetResponseStream();
            notImagekk = CommonUtil.GetBuffer(notImageStream);
            return notImagekk;
        }
        /// <summary>
        /// Synchronous despite its name: it opens the stream, buffers it fully, passes the buffer
        /// to LycAnalyzeReduceSize with a 400 by 400 target, then writes webStreamBuffer to
        /// imgSavePath. It returns true on success and false after logging any error at Error
        /// level.
        /// </summary>
        public static bool DownloadImageAsync2(string downUrl, string imgSavePath)
        {
            try
            {
                NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Debug, "Begin DownloadImageAsync2");
                using WebClient webClient = new WebClient();
                string uaTestStr = "Dalvik/2.1.0 (Linux; U; Android 5.1.1; vivo X7 Build/LMY47V)";
                webClient.Headers.Add("Referer", downUrl);
                webClient.Headers.Add("User-Agent", uaTestStr);
                using var httpStr = webClient.OpenRead(downUrl);
                var webStreamBuffer = CommonUtil.GetBuffer(httpStr);
                BufferInfo bufferInfo = new BufferInfo
                {
                    Buffer = webStreamBuffer,
                    Width = 400,
                    Height = 400
                };
                Utils.LycShareHelper.LycAnalyzeReduceSize(bufferInfo);
                File.WriteAllBytes(imgSavePath, webStreamBuffer);
                return true;
            }
            catch (Exception exception)
            {
                NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, exception, "Download Utils Error!");
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, forcing a full collection across all
                // generations before logging the end of the call.
                GC.Collect(GC.MaxGeneration);
                var md = NLog.LogManager.GetCurrentClassLogger();
                md.Log(NLog.LogLevel.Debug, "End DownloadImageAsync2");
            }
        }
        /// <summary>
        /// Same flow as DownloadImageAsync2 but uses HttpWebRequest with WebUserAgent, a timeout
        /// and a 200 by 200 target. When the analysis fills ByteBuffer, those bytes replace the
        /// downloaded ones.
        /// </summary>
        public static bool DownloadImageAsync3(string downUrl, string imgSavePath)
        {
            try
            {
                var md = NLog.LogManager.GetCurrentClassLogger();
                md.Log(NLog.LogLevel.Debug, "Begin DownloadImageAsync2");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downUrl);
                request.Referer = downUrl;
                request.UserAgent = WebDownloadHelperUtils.WebUserAgent;
                request.Method = "GET";

                request.Timeout = WebDownloadHelperUtils.WebClientTimeout;
                using var response = request.GetResponse();
                Byte[] arr;
                using var dataStream = response.GetResponseStream();
                arr = CommonUtil.GetBuffer(dataStream);
                BufferInfo bufferInfo = new BufferInfo
                {
                    Buffer = arr,
                    Width = 200,
                    Height = 200
                };
                Utils.LycShareHelper.LycAnalyzeReduceSize(bufferInfo);
                // A null ByteBuffer leaves arr as the original download and imgSavePath unchanged.
                if (bufferInfo.ByteBuffer != null)
                {
                    arr = bufferInfo.ByteBuffer;
                    if (bufferInfo.NowPicFormat == (int)ImageFormat.Webp)
                    {
                        // Only Webp output gets an extra suffix. For example, "C:\a\b.jpg" with
                        // FormatExt "webp" is saved as "C:\a\b.jpg.webp". The caller's path then
                        // differs from the real file, and the method returns only a bool.
                        imgSavePath = imgSavePath + $".{bufferInfo.FormatExt}";
                    }
                }
                File.WriteAllBytes(imgSavePath, arr);
                return true;
            }
            catch (Exception exception)
            {
                NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Error, exception, "Download Utils Error!");
                return false;
            }
            finally
            {
                GC.Collect(GC.MaxGeneration);
                var resl = NLog.LogManager.GetCurrentClassLogger();
                resl.Log(NLog.LogLevel.Debug, "End DownloadImageAsync2");
            }
        }
        /// <summary>
        /// Returns whatever WriteBufferAsBitmapToDisk produces for the buffered bytes and
        /// imgSavePath. It returns null when OpenRead yields no stream or when any exception is
        /// logged.
        /// </summary>
        public static BitmapSource DownloadImageAsync4(string downUrl, string imgSavePath)
        {
            try
            {
                using WebClient webClient = new WebClient
                {
                    Headers =
                    {
                        {"Referer", downUrl },
                        {"User-Agent", WebDownloadHelperUtils.WebUserAgent }
                    }
                };
                using var httpStr = webClient.OpenRead(downUrl);
                if (httpStr != null)
                {
                    var webStreamBuffer = CommonUtil.GetBuffer(httpStr);
                    return WriteBufferAsBitmapToDisk(imgSavePath, webStreamBuffer);
                }
                return null;
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Debug, e, "Log DEBUG Ignore IgnoredException ");
                return null;
            }
        }
    }

    public abstract partial class Win32Api
    {
        /// <summary>
        /// Direct user32 imports with no wrapping. Among them only GetWindowText sets SetLastError,
        /// so Marshal.GetLastWin32Error is meaningful only after that call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        public static extern nint FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "GetWindowText", SetLastError = true)]
        public static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetClassName")]
        public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int id);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EnumWindows", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EnumChildWindows")]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, int lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetActiveWindow")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        /// <summary>
        /// lParam is passed by ref, so the receiving window gets a pointer to the marshaled
        /// Win32DataStruct, which GetMessageFast can turn back into a managed copy.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, int Msg, int wParam, ref Win32DataStruct lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "MessageBox")]
        public static extern int MessageBox(int h, string m, string c, int type);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetCursorPos")]
        public static extern bool GetCursorPos(out System.Drawing.Point pt);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "WindowFromPoint")]
        public static extern nint WindowFromPoint(System.Drawing.Point point);

        /// <summary>
        /// Message numbers that a sending and a receiving window must agree on. Changing one value
        /// breaks that pairing unless both sides are built with the same value.
        /// </summary>
        public const int SoldaLixMsg = 74;

        public const int WebMsg = 65244;

        public const int SystemRightMenuMsg = 1125;

        public const int RenderRechargeMsg = 1225;

        public const int RenderVipMsg = 1226;

        public const int ResVipMsg = 1227;

        public const int LoadedApp = 1143;

        public const int LoadedAppError = 1144;

        public const int DeviceChange = 537;

        public const int OpenWithEnterpriseMode = 1126;

        public const int ActivateWithOutside = 1127;

        /// <summary>
        /// Packs content into a fresh struct and sends it with wParam 0. SendMessage blocks until
        /// the target window has processed the message, and its return value is whatever that
        /// window's handler returns.
        /// </summary>
        public static int SendMessageFast(nint hWnd, int msg, string content)
        {
            Win32DataStruct data = new Win32DataStruct();
            data.MessageContent = content;
            return SendMessage((int)hWnd, msg, 0, ref data);
        }

        /// <summary>
        /// Reads MessageContent from a newly constructed Win32DataStruct, not from any received
        /// message, so it returns that type's default field value.
        /// </summary>
        public static string GetMessageFastSelf()
        {
            Win32DataStruct data = new Win32DataStruct();
            return data.MessageContent;
        }

        /// <summary>
        /// lParam must point to memory laid out as Win32DataStruct, such as the pointer
        /// SendMessageFast delivers. The data is copied into a managed value, so the result stays
        /// usable after the message handler returns.
        /// </summary>
        public static Win32DataStruct GetMessageFast(nint lParam)
        {
            Win32DataStruct win32Data = (Win32DataStruct)Marshal.PtrToStructure(lParam, typeof(Win32DataStruct));
            return win32Data;
        }

        /// <summary>
        /// Same steps and result as SendMessageFast.
        /// </summary>
        public static int SendMessageFastSelf(nint hWnd, int msg, string content)
        {
            Win32DataStruct data = new Win32DataStruct();
            data.MessageContent = content;
            return SendMessage((int)hWnd, msg, 0, ref data);
        }
    }
}
