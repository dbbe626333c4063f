/*
 * Downloads one HTTP resource into a local file and reports progress as a percentage. It first
 * learns the total size from a ranged request for two bytes, then makes a full GET and copies the
 * body in 1 MB chunks. After each chunk it reports the running byte count divided by that total.
 * Progress state lives in the instance fields, and failures are logged and returned as false.
 */
using System;
using PelneZa;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using PelneZa.Utils;
 
namespace LocalManagement.Utils
{
    /// <summary>
    /// 普通的下载工具
    /// </summary>
    public class CommonDownloadUtil
    {
        #region Constructors

        /// <summary>
        /// 普通下载工具
        /// </summary>
        /// <param name="downUrl">下载资源的路径</param>
        /// <param name="saveFilePath">保存路径</param>
        /// <param name="progressAction">进度回调函数  double  百分比</param>
        public CommonDownloadUtil(string downUrl, string saveFilePath, Action<double> progressAction = null)
        {
            _downUrl = downUrl;
            _saveFilePath = saveFilePath;
            _progressAction = progressAction;
        }
        #endregion

        #region Fields
         
        /// <summary>
        /// 要下载的资源地址
        /// </summary>
        private readonly string _downUrl;
        /// <summary>
        /// 保存的路径
        /// </summary>
        private readonly string _saveFilePath;
        /// <summary>
        /// 下载进度回调函数
        /// </summary>
        private readonly Action<double> _progressAction;

        /// <summary>
        /// Running total of bytes read, used as the numerator of the percentage.
        /// </summary>
        private long _pass = 0;
        /// <summary>
        /// Total size taken from the Content-Range header; it is the denominator of the percentage.
        /// </summary>
        private long _needDoneAll = 0;
        #endregion
 
        #region Public Methods
        /// <summary>
        ///  普通下载,
        /// </summary>
        /// <returns></returns>
        public bool DownloadFile()
        {
            var isSuccess = false;
            try
            {
                // The old file is deleted because the FileStream below uses OpenOrCreate, which
                // does not truncate. A longer stale file would otherwise keep its trailing bytes.
                if (File.Exists(_saveFilePath))
                {
                    File.Delete(_saveFilePath);
                }

                //获取下载文件的大小，即需要下载文件总大小
                 _needDoneAll = GetDownloadFileSize(_downUrl);
                // Zero means the size probe failed or reported no size; returning here also keeps
                // the percentage from dividing by zero.
                if (_needDoneAll == 0)
                {
                    return false;
                }
                using (var reader = (HttpWebResponse)(HttpWebRequest.Create(_downUrl)).GetResponse())
                {
                    var stream = reader.GetResponseStream();
                    using var fs = new FileStream(_saveFilePath, FileMode.OpenOrCreate);
                    var count = 1024 * 1024;
                    var buffer = new byte[count];
                    for (;;)
                    {
                        count = stream.Read(buffer, 0, count);
                        _pass += count;
                        if (count == 0) break;
                        fs.Write(buffer, 0, count);
                        // For example, with a total of 4,000,000 bytes and a first read of
                        // 1,048,576 bytes, the callback receives 26.2144.
                        _progressAction?.Invoke(_pass * 100.00 / _needDoneAll);
                    }
                }

                isSuccess = true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Error(ex);
            }
            return isSuccess;
        }
        /// <summary>
        /// 获得文件的远端大小
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private long GetDownloadFileSize(string url)
        {
            long result= 0;
            try
            {
                var tmpRequest = (HttpWebRequest)WebRequest.Create(url);
                // Asking for bytes 0–1 makes the server reply with a partial response whose
                // Content-Range header ends in the full length, such as bytes 0-1/5242880.
                tmpRequest.AddRange(0, 1);

                var response = (HttpWebResponse) tmpRequest.GetResponse();
                 do
                {
                    // The text after the last slash is parsed; for bytes 0-1/5242880 this gives
                    // 5242880.
                    result = Convert.ToInt64(response.Headers["Content-Range"].Split('/').Last());
                    response.Close();
                    break;
                } while (true);
            }
            catch (Exception ex)
            {
                // A missing header, a non-numeric total or a failed request all give 0, which
                // DownloadFile treats as failure.
                result = 0;
                GlobalInfo.Log.Error(ex);
            }
            return result;
        }

        #endregion
    }
}
